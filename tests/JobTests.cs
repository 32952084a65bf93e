// One short test a job of ../shared/JOBS.md, run through the scripts as the scenes join them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests : GameTest
{
    [Fact]
    public void Job01_MainMenuLoadsScenesAndMovesThePage()
    {
        // Scene 0 holds the main menu; scene changes only take effect after a frame is run.
        Load(0);
        MainMenuActions menu = Object.FindObjectOfType<MainMenuActions>();
        menu.ToChronicles();
        Host.Frames(1);
        Assert.Equal(2, Scene);
        // ToChronicles swapped the scene, so the menu is looked up again rather than reusing the
        // stale reference.
        Object.FindObjectOfType<MainMenuActions>().Movepage();
        // Movepage reorders ChroniclePage to sibling index 1 among its siblings.
        Assert.Equal(1, GameObject.Find("ChroniclePage").transform.GetSiblingIndex());
        Object.FindObjectOfType<MainMenuActions>().ToCredits();
        Host.Frames(1);
        Assert.Equal(3, Scene);
        Object.FindObjectOfType<MainMenuActions>().ToMain();
        Host.Frames(1);
        // The menu from scene 0 was destroyed by the earlier loads; this one belongs to the
        // reloaded main scene.
        menu = Object.FindObjectOfType<MainMenuActions>();
        menu.HideSplash();
        menu.ToPlay();
        // The splash swap happens inside ToPlay itself, before any frame runs; the scene change to
        // 1 comes a frame later.
        Assert.False(menu.splash.activeSelf);
        Assert.True(menu.splashLoading.activeSelf);
        Host.Frames(1);
        Assert.Equal(1, Scene);
        menu.CloseGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Job02_MusicFadesInOnceAcrossScenesAndPlaysEffects()
    {
        Load(0);
        Aud_Script music = Aud_Script.instance;
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.Equal("BgMusic", source.clip.name);
        Assert.True(source.loop && source.isPlaying);
        // After a full FadingTime the fade-in settles at half volume.
        Host.Seconds(music.FadingTime);
        Assert.Equal(0.5f, source.volume, 3);
        Load(1);
        // The music object survives the scene load, and no second copy is created by the new
        // scene.
        Assert.Same(music, Aud_Script.instance);
        Assert.Single(Object.FindObjectsOfType<Aud_Script>());
        music.SFX("BgMusic");
        Assert.Equal("BgMusic", AudioSource.played.Last().name);
        // FadeOut reaches zero volume within about a second, and the source stops a FadingTime
        // later.
        music.StartCoroutine(music.FadeOut());
        Host.Seconds(1.1f);
        Assert.Equal(0, source.volume);
        Host.Seconds(music.FadingTime);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void Job03_ClickMovesThePlayerUnlessOverUIAndTalksToTaggedObjects()
    {
        Load(1);
        // While the pointer is over UI the click must be ignored, so the player stays at x = 0.
        Host.PointerOverUI = true;
        Click(4, 0);
        Host.Seconds(1);
        Assert.Equal(0, Player.transform.position.x, 1);
        Host.PointerOverUI = false;
        Click(4, 0);
        Until(() => Player.transform.position.x > 3.5f);
        GameObject person = GameObject.Find("Dialogo1");
        // Layer 0, the "interactuable" tag and a collider are what let the click ray hit this
        // object and count it as a person to talk to.
        person.layer = 0;
        person.tag = "interactuable";
        person.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        Click(5, 0);
        Assert.True(Find<ToMousePosition>("Player").interacting);
        Assert.Equal("Doña Rosa: Dicen que la Sayona anda suelta.", Tap());
    }

    [Fact]
    public void Job04_PlayerAnimationFollowsVelocityAndTurns()
    {
        Load(1);
        // Moving down-left must give a Direction below -1 and a mirrored (negative x) scale.
        Click(-4, -4);
        Host.Seconds(0.5f);
        Animator animator = Player.GetComponent<Animator>();
        Assert.True(animator.GetFloat("Direction") < -1);
        Assert.True(Player.transform.localScale.x < 0);
        // Disabling the animation script resets Direction to 0 and stops the body.
        Find<PlayerAnimations>("Player").enabled = false;
        Assert.Equal(0, animator.GetFloat("Direction"));
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().velocity.magnitude);
    }

    [Fact]
    public void Job05_CameraCatchesUpWithThePlayer()
    {
        Load(1);
        Click(0, -8);
        Host.Seconds(5);
        Transform camera = Camera.main.transform;
        Assert.True(Vector2.Distance(camera.position, Player.transform.position) < 2);
        // The camera follows in x and y only and keeps its z at -10.
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void Job06_DialogueBoxFadesInTypesLinesAndFadesOut()
    {
        DialogueTextBoxSM box = null;
        // The dialogue box is built in an empty scene so only DialogueTest drives it.
        Host.Build(() => Scenes.Make("Test").AddComponent<DialogueTest>().textBox = box = Scenes.DialogueBox());
        Assert.Equal(0, box.dialoguePanel.alpha);
        Host.Seconds(0.5f);
        // Half a second into the fade-in the panel alpha is partway, not 0 or 1.
        Assert.InRange(box.dialoguePanel.alpha, 0.3f, 0.7f);
        Host.Seconds(1);
        Assert.Equal("Tomás Ibarra", box.dialogueNameText.text);
        // With xUnit's argument order this asserts the typed text is a prefix of the full line,
        // i.e. typing is still in progress.
        Assert.StartsWith(box.dialogueText.text, "Hola soy un mujeriego");
        Assert.NotEqual("Hola soy un mujeriego", box.dialogueText.text);
        Host.Seconds(0.6f);
        Assert.Equal("Hola soy un mujeriego", box.dialogueText.text);
        Host.Seconds(5);
        Assert.Equal("Niña maldita del mal", box.dialogueNameText.text);
        box.StartCoroutine(box.HideBoxCR());
        Host.Seconds(1.1f);
        Assert.True(box.hidden);
        Assert.Equal(0, box.dialoguePanel.alpha);
        Assert.Equal("", box.dialogueText.text);
        // After hiding, the box starts the dialogue over again within about 4.3 s.
        Host.Seconds(4.3f);
        Assert.Equal("Tomás Ibarra", box.dialogueNameText.text);
        Assert.InRange(box.dialogueText.text.Length, 20, 60);
    }

    [Fact]
    public void Job07_OpeningPlaysOnlyOnTheFirstLaunch()
    {
        // On the first launch the opening runs: the old man's icon shows, the player is locked and
        // HasPlayed is saved.
        Load(1, opening: true);
        DialogueManager manager = Object.FindObjectOfType<DialogueManager>();
        Assert.True(manager.viejoIconTalk.enabled);
        Assert.False(Find<ToMousePosition>("Player").enabled);
        Assert.True(PlayerPrefs.HasKey("HasPlayed"));
        Assert.StartsWith("Sr. Flores: Jum", Tap());
        Until(() => Find<ToMousePosition>("Player").enabled);
        Assert.False(manager.viejoIconTalk.enabled);

        // The opening does not replay: SquareCollider is absent and the player's own voice clip
        // plays instead.
        Load(1, opening: true);
        Assert.Null(GameObject.Find("SquareCollider"));
        AudioSource voice = Player.GetComponent<AudioSource>();
        Assert.Equal("SayonaIsComming", voice.clip.name);
        Assert.True(voice.isPlaying);
    }

    [Fact]
    public void Job08_ClickedPersonTalksWhenThePlayerArrives()
    {
        Load(1);
        DialogueManager manager = Object.FindObjectOfType<DialogueManager>();
        Interactuable_Event rosa = Find<Interactuable_Event>("Dialogo1");
        Click(5, 0);
        // The clicked person is selected at once, but the box stays hidden until the player
        // arrives.
        Assert.Same(rosa, manager.SelectedEvent);
        Assert.True(Object.FindObjectOfType<DialogueTextBoxSM>().hidden);
        Assert.Equal("Doña Rosa: Dicen que la Sayona anda suelta.", Tap());
        Assert.False(Find<ToMousePosition>("Player").enabled);
        Assert.True(rosa.iconImage.enabled);
        Assert.Same(rosa.over, rosa.GetComponent<Renderer>().sharedMaterial);
        Assert.Equal("Doña Rosa: Junte las reliquias antes de salir.", Tap());
        Until(() => Find<ToMousePosition>("Player").enabled);
        Assert.Null(manager.SelectedEvent);
        Until(() => Object.FindObjectOfType<DialogueTextBoxSM>().hidden);
        // SquareCollider is gone by now, and the click plays the "SayonaIsComming" clip.
        Click(-5, 3);
        Assert.Null(GameObject.Find("SquareCollider"));
        Assert.Equal("SayonaIsComming", AudioSource.played.Last().name);
        Until(() => !rosa.iconImage.enabled);
        Assert.Same(rosa.outer, rosa.GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void Job09_BlockedPathTalksWithMovementLocked()
    {
        Load(1, opening: true);
        Tap();
        Until(() => Find<ToMousePosition>("Player").enabled);
        Click(0, 6);
        // The blocked path starts a talk that keeps the player in the interacting state until both
        // lines are tapped through.
        Assert.Equal("Sr. Flores: Por ahí no, mijito.", Tap());
        ToMousePosition move = Find<ToMousePosition>("Player");
        Assert.True(move.interacting);
        Assert.Equal("Sr. Flores: Primero hable con el padre.", Tap());
        Until(() => !move.interacting);
        Until(() => Object.FindObjectOfType<DialogueTextBoxSM>().hidden);
    }

    [Fact]
    public void Job10_RelicsAreSavedCountedAndTheLastOneWins()
    {
        Load(1);
        FollowBehaviours hunt = Object.FindObjectOfType<TownHide>().sayona.GetComponent<FollowBehaviours>();
        float speed = hunt.listOfBehaviours[0].maxSpeed;
        Click(3, -3);
        Until(() => GlobalVariables.item1);
        Click(-6, -3);
        Until(() => GlobalVariables.item2);
        // Collectables is a bit mask, one bit per relic: relics 1 and 2 give 1 + 2 = 3.
        Assert.Equal(3, PlayerPrefs.GetInt("Collectables"));
        Text obtained = Find<Text>("ObtainedText");
        Assert.Equal("Obtuviste: Una Biblia", obtained.text);
        Assert.True(obtained.GetComponent<Animator>().GetBool("Collected"));
        Assert.Equal("Collected: 2 / 3", Find<Text>("CollectedText").text);
        // Two relics have raised the chaser's first behaviour speed by 1.6 in total.
        Assert.Equal(speed + 1.6f, hunt.listOfBehaviours[0].maxSpeed, 3);
        Assert.Equal(2, Object.FindObjectOfType<sayonaPort>().timerUpdate, 3);
        // Clicking the exit with relics in hand ends in the win scene, 5.
        Click(8, 4);
        Until(() => Scene == 5);
        Assert.Contains(AudioSource.played, clip => clip.name == "Win");
    }

    [Fact]
    public void Job11_InventoryTogglesAndEnablesCollectedRelics()
    {
        // Despite item1 being set before the load, only Acc3 ends up interactable once item3 is
        // set and a frame has run.
        GlobalVariables.item1 = true;
        Load(1);
        ButtonActions inventory = Object.FindObjectOfType<ButtonActions>();
        Animator panel = Find<Animator>("ActionPanel");
        inventory.OpenPanel();
        Assert.True(GlobalVariables.InventoryOpened && panel.GetBool("open"));
        inventory.OpenPanel();
        // A second OpenPanel closes the panel and sets the animator's "close" flag.
        Assert.True(!GlobalVariables.InventoryOpened && panel.GetBool("close"));
        GlobalVariables.item3 = true;
        Host.Frames(1);
        Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(1, 5).Select(i => Find<Button>("Acc" + i).interactable));
    }

    [Fact]
    public void Job12_ChroniclesUnlockBySavedRelics()
    {
        Load(2);
        CronicsHanlder chronicles = Object.FindObjectOfType<CronicsHanlder>();
        Assert.True(chronicles.noCronicsHandler.activeSelf);

        // Mask 5 = 1 + 4 unlocks chapters 1 and 3.
        PlayerPrefs.SetInt("Collectables", 5);
        Load(2);
        chronicles = Object.FindObjectOfType<CronicsHanlder>();
        Assert.False(chronicles.noCronicsHandler.activeSelf);
        Assert.Equal(new[] { true, false, true, false, false }, Enumerable.Range(1, 5).Select(i => Find<Button>("Chapter" + i).interactable));
        // OpenCronic takes a zero-based index: 1 opens "Capítulo II" and cronicas[1].
        chronicles.OpenCronic(1);
        Assert.True(chronicles.panelReference.activeSelf);
        Assert.Equal("Capítulo II:", chronicles.cronicTitle.text);
        Assert.Equal(chronicles.cronicas[1], chronicles.cronicText.text);
    }

    [Fact]
    public void Job13_TheSayonaWakesAndPortsInsideTheRing()
    {
        Load(1);
        GameObject sayona = Object.FindObjectOfType<TownHide>().sayona;
        Click(16, 0);
        // Walking far enough right wakes the Sayona and removes the Town object.
        Until(() => sayona.activeSelf);
        Assert.Null(GameObject.Find("Town"));
        sayona.GetComponent<FollowBehaviours>().enabled = false;
        sayona.transform.position = new Vector3(60, 0, 0);
        GameObject.Find("Point2").transform.position = new Vector3(16, 10, 0);
        Host.Seconds(3);
        // With chasing off, the port timer moves her onto a port point within 3 s.
        Assert.Equal(new Vector3(16, 10, 0), sayona.transform.position);

        GameObject hunter = Scenes.Make("Hunter"), prey = Scenes.Make("Prey", 10, 0);
        hunter.AddComponent<Rigidbody2D>();
        prey.AddComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
        // Ambush aims ahead of the moving prey, so the velocity gains a positive y; flee_ambush
        // reverses both signs.
        FollowBehave ambush = Scenes.Chase(5, 0);
        ambush._followType = FollowType.ambush;
        FollowBehaviours.Behave(hunter, prey, ambush);
        Vector2 velocity = hunter.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x > 0 && velocity.y > 0);
        hunter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        ambush._followType = FollowType.flee_ambush;
        FollowBehaviours.Behave(hunter, prey, ambush);
        velocity = hunter.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x < 0 && velocity.y < 0);
    }

    [Fact]
    public void Job14_TouchingTheSayonaLosesAfterTwoSeconds()
    {
        Load(1);
        GameObject sayona = Object.FindObjectOfType<TownHide>().sayona;
        sayona.transform.position = Player.transform.position;
        sayona.SetActive(true);
        Host.Frames(1);
        Assert.False(Find<ToMousePosition>("Player").enabled);
        Assert.False(sayona.GetComponent<FollowBehaviours>().enabled);
        Assert.Equal("Lose", AudioSource.played.Last().name);
        Assert.True(Find<Animator>("Fade").GetBool("levelEnded"));
        // The lose scene loads only after two seconds: still scene 1 at 1.9 s, scene 4 by 2.1 s.
        Host.Seconds(1.9f);
        Assert.Equal(1, Scene);
        Host.Seconds(0.2f);
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void Job15_EndScreenShowsTimeAndRelics()
    {
        Load(1);
        // 600 frames of 0.02 s from the load at the end of Load's first frame to that of scene 4.
        Host.Frames(598);
        // The end text counts set relic flags: item1 and item4 give "2 de 5".
        GlobalVariables.item1 = GlobalVariables.item4 = true;
        SceneManager.LoadScene(4);
        // Two frames cover the load of scene 4 and the frame that writes EndText.
        Host.Frames(2);
        Assert.Equal("Tiempo: 12.00\nObtuviste: 2 de 5 reliquias", Find<Text>("EndText").text);
    }

    [Fact]
    public void Job16And17_BillboardScalesAndUnseenObjectsDisappear()
    {
        GameObject camera = null, board = null, sign = null;
        Host.Build(() =>
        {
            camera = Scenes.Make("Camera", 0, 0);
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            board = Scenes.Make("Board");
            board.transform.position = new Vector3(0, 0, 6);
            board.AddComponent<LookAtCamera>();
            Scenes.Make("Label", 0, 0, board.transform, true);
            sign = Scenes.Make("Sign");
            sign.AddComponent<Renderer>();
            sign.AddComponent<DisapearOutOfSight>();
        });
        Host.Frames(2);
        // Board sits 16 units in front of the camera; its child label ends up with a scale of 2.
        Assert.Equal(2, board.transform.GetChild(0).localScale.x, 3);
        Assert.Equal(camera.transform.forward, board.transform.forward);
        Assert.True(sign.activeSelf);
        // Moving the camera 50 units away takes the sign out of view, so it deactivates itself.
        camera.transform.position = new Vector3(50, 0, -10);
        Host.Frames(1);
        Assert.False(sign.activeSelf);
    }

    [Fact]
    public void Job18_TiledTilesAnimateAndTakeTheirOpacity()
    {
        MeshRenderer tile = null, faded = null;
        // Console.Error is captured to count the import warnings and restored before the asserts,
        // so a failing assert does not leave it redirected.
        TextWriter console = Console.Error, log = new StringWriter();
        Console.SetError(log);
        Host.Build(() =>
        {
            Scenes.Make("Import").AddComponent<Tiled2Unity.ImportBehaviour>().ImportName = "town";
            tile = Scenes.Make("Tile").AddComponent<MeshRenderer>();
            Tiled2Unity.TileAnimator animator = tile.gameObject.AddComponent<Tiled2Unity.TileAnimator>();
            animator.StartTime = 0.2f;
            animator.Duration = 0.1f;
            animator.TotalAnimationTime = 0.5f;
            faded = Scenes.Make("Faded").AddComponent<MeshRenderer>();
            faded.gameObject.AddComponent<Tiled2Unity.TiledInitialShaderProperties>().InitialOpacity = 0.5f;
        });
        Assert.Equal(0.5f, faded.material.GetColor("_Color").a);
        // Each sample follows one 0.02 s frame; the tile shows only in its 0.2–0.3 s window of
        // each 0.5 s loop.
        bool[] shown = Enumerable.Range(0, 50).Select(i => { Host.Frames(1); return tile.enabled; }).ToArray();
        Console.SetError(console);
        // Samples 12 and 37 land in that window 0.5 s apart; 5, 20 and 45 fall outside it.
        Assert.Equal(new[] { 12, 37 }, new[] { 5, 12, 20, 37, 45 }.Where(frame => shown[frame]));
        // The leftover ImportBehaviour warns once per frame, so 50 frames give 50 warnings.
        Assert.Equal(50, log.ToString().Split("ImportBehaviour town left in scene").Length - 1);
    }
}
