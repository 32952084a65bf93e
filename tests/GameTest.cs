// Shared setup: the engine's state is static, so tests run one at a time from an empty world.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        GlobalVariables.item1 = GlobalVariables.item2 = GlobalVariables.item3 = false;
        GlobalVariables.item4 = GlobalVariables.item5 = GlobalVariables.InventoryOpened = false;
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Loads a scene and runs its first frame; opening says whether the old man speaks.</summary>
    protected static void Load(int scene, bool opening = false)
    {
        if (!opening) PlayerPrefs.SetInt("HasPlayed", 1);
        SceneManager.LoadScene(scene);
        Host.Frames(2);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static GameObject Player => GameObject.Find("Player");

    protected static void Click(float x, float y)
    {
        Host.Press(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
        Host.Frames(1);
        Host.Release();
    }

    protected static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int i = 0; i < seconds / Time.fixedDeltaTime && !condition(); i++) Host.Frames(1);
        Assert.True(condition());
    }

    /// <summary>Waits for the box to show the next arrow, reads its line and taps it away.</summary>
    protected static string Tap()
    {
        DialogueTextBoxSM box = Object.FindObjectOfType<DialogueTextBoxSM>();
        Until(() => box.waitingTouch && box.nextTextAnimation.GetBool("active"));
        box.HideBox();
        return box.dialogueNameText.text + ": " + box.dialogueText.text;
    }
}
