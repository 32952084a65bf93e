/*
 * Handles a pickup that the player collects by touching it. Its trigger handler can record the
 * pickup in a saved bit mask and notify listeners. It then shows feedback, sets a static item flag
 * keyed by the pickup's display name, and destroys the pickup. The saved bit for each pickup comes
 * from its position among its siblings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Collectable : MonoBehaviour
{
    public string name;

    public Animator obtainedAnimator;
    public Text obtainedText;
    public AudioClip obtainedSound;

    /// <summary>
    /// Single-bit mask for this pickup, set in Start. It is combined into the saved collectables
    /// value.
    /// </summary>
    private int collectableFlagID;
    public bool isStoryElement;
    public bool shouldSaveData;

    /// <summary>
    /// Invoked on pickup only when isStoryElement is true, so pickups that are not story elements
    /// never reach subscribers.
    /// </summary>
    public Action onCollected;

    private void Start()
    {
        // The sibling index picks the bit: index 0 gives 1, and index 3 gives 8. The bit order
        // must match the child order that the chronicles screen reads.
        collectableFlagID = (int)Mathf.Pow(2, transform.GetSiblingIndex());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == GlobalVariables.TAG_PLAYER)
        {
            if (shouldSaveData)
            {
                int oldData = PlayerPrefs.GetInt(GlobalVariables.PLAYER_PREF_COLLECTABLES, 0 );
                // OR-ing keeps bits saved earlier, so collecting the same pickup twice leaves the
                // value unchanged.
                PlayerPrefs.SetInt(GlobalVariables.PLAYER_PREF_COLLECTABLES,  oldData | collectableFlagID);
            }

            if (onCollected != null && isStoryElement) { onCollected(); }
            AudioSource.PlayClipAtPoint(obtainedSound, transform.position);
            obtainedText.text = "Obtuviste: " + name;
            obtainedAnimator.SetTrigger(GlobalVariables.HASH_ID_TRIGGER_COLLECTABLE);
            // Only these exact display names set a static item flag. Any other name gets the
            // feedback but sets no flag.
            switch(name)
            {
                case "Agua Bendita":
                    GlobalVariables.item1 = true;
                    break;
                case "Una Biblia":
                    GlobalVariables.item2 = true;
                    break;
                case "Un Crucifijo":
                    GlobalVariables.item3 = true;
                    break;
                case "Una Estampita":
                    GlobalVariables.item4 = true;
                    break;
                case "Un Rosario":
                    GlobalVariables.item5 = true;
                    break;
            }

            // Destroying the object removes its collider, so the trigger cannot fire again in this
            // scene.
            Destroy(gameObject);
        }
    }
}
