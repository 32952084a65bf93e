// The start: does the host's part as Unity would. It loads scene 0, presses Play and plays a
// short run by mouse and frames, printing what the screen shows. Saved prefs persist in
// PlayerPrefs.txt beside the build, so a second run skips the opening line.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static int scene = -1, heard;
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static readonly string[] watched = { "ObtainedText", "CollectedText", "EndText" };

    public static void Main()
    {
        Host.Reset(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Scenes.Register();
        SceneManager.LoadScene(0);
        Run(50);
        Console.WriteLine("[Play pressed]");
        MainMenuActions menu = Object.FindObjectOfType<MainMenuActions>();
        menu.HideSplash();
        menu.ToPlay();
        Run(300);
        Click(GameObject.Find("Agua Bendita").transform.position);
        Run(300);
        Click(GameObject.Find("Dialogo1").transform.position);
        Run(500);
        Click(new Vector3(16, 0, 0));
        Run(3000, () => scene == 4);
        Run(50);
    }

    static void Click(Vector3 world)
    {
        Console.WriteLine("[click at " + (Vector2)world + "]");
        Host.Press(Camera.main.WorldToScreenPoint(world));
        Run(1);
        Host.Release();
    }

    /// <summary>Runs frames, printing what changed on screen and tapping each dialogue line away.</summary>
    static void Run(int frames, Func<bool> until = null)
    {
        for (int i = 0; i < frames && !(until?.Invoke() ?? false); i++)
        {
            Host.Frames(1);
            if (SceneManager.GetActiveScene().buildIndex != scene)
                Console.WriteLine("== scene " + (scene = SceneManager.GetActiveScene().buildIndex) + " loaded");
            for (; heard < AudioSource.played.Count; heard++)
                Console.WriteLine("(sound: " + AudioSource.played[heard]?.name + ")");
            foreach (Text text in Object.FindObjectsOfType<Text>())
                if (Array.IndexOf(watched, text.name) >= 0 && (!shown.TryGetValue(text, out string old) || old != text.text) && text.text != null)
                    Console.WriteLine(shown[text] = text.text);
            DialogueTextBoxSM box = Object.FindObjectOfType<DialogueTextBoxSM>();
            if (box != null && box.waitingTouch && box.nextTextAnimation.GetBool("active"))
            {
                Console.WriteLine(box.dialogueNameText.text + ": " + box.dialogueText.text);
                box.HideBox();
            }
        }
    }
}
