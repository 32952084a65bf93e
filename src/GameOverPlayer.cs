/*
 * Ends a level. It switches off a set of behaviours, plays a win or lose sound, triggers a fade
 * animation, and loads a scene by build index after a delay. The overloads differ only in which
 * defaults they pass to the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPlayer : MonoBehaviour
{
    public AudioClip winSound, loseSound;
    public Animator fade;
    public Transform audioPosition;

    /// <summary>
    /// Behaviours frozen at level end and toggled together by PauseBehaviours.
    /// </summary>
    public MonoBehaviour[] ignoreBehaviours;

    public void LoadLevel(int level) 
    { 
        StartCoroutine(LoadLevelOnTime(level, 1.0f, false, true));
    }

    public void LoadLevel(int level, float time, bool lost) 
    { 
        StartCoroutine(LoadLevelOnTime(level, time, lost, true));
    }

    public void LoadLevel(int level, float time, bool lost, bool exit) 
    { 
        StartCoroutine(LoadLevelOnTime(level, time, lost, exit));
    }

    public IEnumerator LoadLevelOnTime(int level, float time, bool lost, bool exit = true)
    {
        foreach(MonoBehaviour mono in ignoreBehaviours) {
            mono.enabled = false;
        }

        // A loss plays loseSound, a win that does not exit plays winSound, and a plain exit plays
        // no sound.
        if (lost) {
            AudioSource.PlayClipAtPoint(loseSound, audioPosition.position);
        } else if (!exit) {
            AudioSource.PlayClipAtPoint(winSound, audioPosition.position);
        }

        // The fade takes the "lost" branch for both losses and exits, so only wins with exit set
        // to false show the other branch.
        fade.SetBool("lost", (lost || exit));
        fade.SetTrigger("levelEnded");
        // Dividing the animator speed by the delay stretches the fade; a delay of 2 plays it at
        // half speed.
        fade.speed /= time;
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(level);
    }

    public void PauseBehaviours(bool turn)
    {
        foreach (MonoBehaviour mono in ignoreBehaviours)
        {
            mono.enabled = turn;
        }
    }
}
