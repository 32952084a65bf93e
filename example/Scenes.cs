// The host's part of the scene files: each scene's objects built in code, with the game's
// components wired as the scenes would wire them, registered with the stand-in by build index.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each build index maps to a builder that SceneManager.LoadPending runs through Host.Build
    /// once the old unkept roots are destroyed. Host.Build holds back every Awake until the builder
    /// returns, so fields set right after AddComponent are in place before any script's Awake reads
    /// them.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(0, Menu);
        SceneManager.Register(1, Play);
        SceneManager.Register(2, Chronicles);
        // Scene 3 gets a bare MainMenuActions with no splash objects wired, unlike the one built
        // by Menu for scene 0.
        SceneManager.Register(3, () => Make("Menu").AddComponent<MainMenuActions>());
        // Indexes 4 and 5 share the End builder. Program stops its long run once scene 4 is
        // active.
        SceneManager.Register(4, End);
        SceneManager.Register(5, End);
    }

    /// <summary>
    /// A ui object gets a RectTransform through the GameObject constructor, as UI objects need. The
    /// parent is set before the position, so x and y are applied after the object is placed in the
    /// tree.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Deactivates the object and returns it, so a builder can wrap Make inline and still keep the
    /// reference, as for the Sayona and the loading splash.
    /// </summary>
    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Program prints a Text only when its object name is in its watched list (ObtainedText,
    /// CollectedText, EndText), so those label names must stay as they are.
    /// </summary>
    public static Text Label(string name, Transform parent = null) => Make(name, 0, 0, parent, true).AddComponent<Text>();

    /// <summary>
    /// A trigger box only reports overlaps, while a solid one blocks movement. Here people, relics,
    /// the town and the Sayona are triggers, and the player and the 6 by 1 bar at (0, 6) are solid.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A threshold of 0 or less turns the distance threshold off, as in the Sayona's Chase(15, 0).
    /// Chase(10, 1) keeps it on with a distance of 1.
    /// </summary>
    public static FollowBehave Chase(float speed, float threshold) => new FollowBehave
    {
        _followType = FollowType.follow, maxSpeed = speed, useDistanceTreshold = threshold > 0, distanceTreshold = threshold
    };

    /// <summary>
    /// A clip is only a named object. Program prints each played clip's name as "(sound: name)".
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Scene 0 builds the MainMenuActions that Program finds and drives with HideSplash and ToPlay.
    /// The splash starts shown and the loading splash starts deactivated.
    /// </summary>
    static void Menu()
    {
        MainMenuActions menu = Make("Menu").AddComponent<MainMenuActions>();
        menu.splash = Make("Splash", ui: true);
        menu.splashLoading = Inactive(Make("SplashLoading", ui: true));
        Make("Audio").AddComponent<Aud_Script>();
    }

    /// <summary>The dialogue box: a panel with the speaker's name, the line and the next arrow.</summary>
    public static DialogueTextBoxSM DialogueBox()
    {
        // The CanvasGroup, both labels and the Next animator all hang under this one panel, so
        // destroying the panel on a scene load takes all of them with it.
        GameObject panel = Make("DialogueBox", ui: true);
        DialogueTextBoxSM box = panel.AddComponent<DialogueTextBoxSM>();
        box.dialoguePanel = panel.AddComponent<CanvasGroup>();
        box.dialogueNameText = Label("Name", panel.transform);
        box.dialogueText = Label("Line", panel.transform);
        // Program treats a line as waiting for a tap when box.waitingTouch is true and this
        // Animator's "active" bool is set, and then calls HideBox itself.
        box.nextTextAnimation = Make("Next", 0, 0, panel.transform, true).AddComponent<Animator>();
        return box;
    }

    static void Play()
    {
        Make("Audio").AddComponent<Aud_Script>();
        Make("Ground").AddComponent<BoxCollider>().size = new Vector3(200, 200, 0.1f);

        GameObject player = Make("Player");
        // The tag comes from GlobalVariables.TAG_PLAYER, so any script comparing tags against that
        // constant finds this object.
        player.tag = GlobalVariables.TAG_PLAYER;
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 0.8f, false);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        ToMousePosition move = player.AddComponent<ToMousePosition>();
        // Host.Set finds the field by name through reflection. If ToMousePosition has no field
        // called "_behaves", GetField returns null and the call throws a NullReferenceException.
        Host.Set(move, "_behaves", new[] { Chase(10, 1) });
        PlayerAnimations animations = player.AddComponent<PlayerAnimations>();
        player.AddComponent<FrictionHandler>();

        GameObject camera = Make("Main Camera");
        // Camera.main is looked up through the MainCamera tag, and Program's Click turns world
        // points into screen points through it. The camera sits at z = -10, in front of the z = 0
        // plane everything else uses.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Rigidbody2D>();
        camera.AddComponent<FrictionHandler>();
        CameraMovement follow = camera.AddComponent<CameraMovement>();
        // The camera follows the player's transform with a threshold of 2, against the player's
        // own threshold of 1 toward the mouse.
        Host.Set(follow, "currentPlayerPosition", player.transform);
        Host.Set(follow, "behaves", new[] { Chase(10, 2) });

        DialogueTextBoxSM box = DialogueBox();
        GameObject square = Make("SquareCollider", 0, 6);
        Box(square, 6, 1, false);
        SquareCollider blocked = square.AddComponent<SquareCollider>();
        blocked.dialoguePanel = box;
        blocked.playerMovement = move;
        // interactText and nameText are kept the same length, two entries here, both spoken by the
        // same name.
        blocked.interactText = new[] { "Por ahí no, mijito.", "Primero hable con el padre." };
        blocked.nameText = new[] { "Sr. Flores", "Sr. Flores" };

        DialogueManager manager = Make("DialogueManager").AddComponent<DialogueManager>();
        manager.textBox = box;
        // The manager is handed the player's movement and animation scripts, the same two that are
        // later listed in gameOver.ignoreBehaviours.
        manager.blockedBehaviours = new MonoBehaviour[] { move, animations };
        manager.squarecollider = square;
        manager.playerTransform = player.transform;
        manager.SayonaIsComming = Clip("SayonaIsComming");
        manager.viejoIconTalk = Make("ViejoIcon", ui: true).AddComponent<Image>();
        // The old man's talk icon starts disabled.
        manager.viejoIconTalk.enabled = false;

        // Program clicks Dialogo1 at (5, 0) after picking up the relic at (3, -3).
        Person("Dialogo1", 5, 0, box, "Doña Rosa", "Dicen que la Sayona anda suelta.", "Junte las reliquias antes de salir.");
        Person("Dialogo3", -5, 3, box, "Padre", "Ya le abrí el camino del monte.");

        GameOverPlayer gameOver = Make("GameOver").AddComponent<GameOverPlayer>();
        gameOver.winSound = Clip("Win");
        gameOver.loseSound = Clip("Lose");
        gameOver.fade = Make("Fade", ui: true).AddComponent<Animator>();
        gameOver.audioPosition = camera.transform;

        GameObject town = Make("Town");
        // The 24 by 24 trigger centred on the origin spans -12 to 12 on both axes. The Sayona
        // starts at (30, 0), outside it, and Program's last click at (16, 0) also lies outside it.
        Box(town, 24, 24, true);
        GameObject sayona = Make("Sayona", 30, 0);
        sayona.AddComponent<Rigidbody2D>();
        Box(sayona, 1, 1, true);
        sayona.AddComponent<FrictionHandler>();
        FollowBehaviours hunt = sayona.AddComponent<FollowBehaviours>();
        hunt.target = player;
        hunt.listOfBehaviours = new[] { Chase(15, 0) };
        sayona.AddComponent<LoseCondition>().gameOver = gameOver;
        // The Sayona receives every component before Inactive deactivates it inline, and TownHide
        // gets the reference to that inactive object.
        town.AddComponent<TownHide>().sayona = Inactive(sayona);
        // This is assigned last because hunt exists only once the Sayona is built. Since Awake is
        // deferred until the builder returns, this late assignment is still seen by Awake.
        gameOver.ignoreBehaviours = new MonoBehaviour[] { move, animations, hunt };

        sayonaPort port = Make("SayonaPoints").AddComponent<sayonaPort>();
        // Children starts empty. Four points are made as children of port: Point1 and Point2
        // active, Point3 and Point4 deactivated.
        port.Children = new List<GameObject>();
        port.player = player.transform;
        port.enemy = sayona.transform;
        Make("Point1", 20, 0, port.transform);
        Make("Point2", 0, 22, port.transform);
        Inactive(Make("Point3", -20, -5, port.transform));
        Inactive(Make("Point4", 10, -18, port.transform));

        TextCollectedHandler relics = Make("Relics").AddComponent<TextCollectedHandler>();
        relics.textUI = Label("CollectedText");
        relics.gameOver = gameOver;
        Text obtained = Label("ObtainedText");
        obtained.gameObject.AddComponent<Animator>();
        // All three relics share one ObtainedText label and its Animator. They are children of
        // relics, whose CollectedText label Program also watches.
        Relic("Agua Bendita", 3, -3, relics.transform, obtained);
        Relic("Una Biblia", -6, -3, relics.transform, obtained);
        Relic("Un Crucifijo", 8, 4, relics.transform, obtained);

        // Only the ActionPanel is tagged, and five buttons named Acc1 to Acc5 are made beside the
        // inventory.
        Make("ActionPanel", ui: true).AddComponent<Animator>().gameObject.tag = "ActionPanel";
        Make("Inventory").AddComponent<ButtonActions>();
        for (int i = 1; i <= 5; i++) Make("Acc" + i, ui: true).AddComponent<Button>();
        Make("Timer").AddComponent<Timer>();
    }

    /// <summary>
    /// nameText is built by mapping every line to the speaker. For example, Doña Rosa's two lines
    /// give { "Doña Rosa", "Doña Rosa" }, so both arrays keep the same length. The icon is placed
    /// 1.5 units above the person as its child.
    /// </summary>
    static void Person(string name, float x, float y, DialogueTextBoxSM box, string speaker, params string[] lines)
    {
        GameObject person = Make(name, x, y);
        person.layer = LayerMask.NameToLayer("interactuable");
        Box(person, 2, 2, true);
        person.AddComponent<Renderer>();
        Interactuable_Event talk = person.AddComponent<Interactuable_Event>();
        talk.over = new Material { name = "Highlight" };
        talk.outer = new Material { name = "Plain" };
        talk.dialoguePanel = box;
        talk.interactText = lines;
        talk.nameText = lines.Select(line => speaker).ToArray();
        talk.interactuableSprite = new Sprite { name = "Talk" };
        talk.interactingSprite = new Sprite { name = "Talking" };
        talk.iconImage = Make(name + "Icon", x, y + 1.5f, person.transform, true).AddComponent<Image>();
    }

    static void Relic(string name, float x, float y, Transform parent, Text obtained)
    {
        GameObject relic = Make(name, x, y, parent);
        Box(relic, 1, 1, true);
        Collectable collectable = relic.AddComponent<Collectable>();
        collectable.name = name;
        collectable.obtainedText = obtained;
        collectable.obtainedAnimator = obtained.GetComponent<Animator>();
        collectable.obtainedSound = Clip("Obtained");
        // The chained assignment sets both flags to true on every relic.
        collectable.isStoryElement = collectable.shouldSaveData = true;
    }

    static void Chronicles()
    {
        Make("Menu").AddComponent<MainMenuActions>();
        GameObject pages = Make("Pages", ui: true);
        Make("ChroniclePage", 0, 0, pages.transform, true);
        Make("CoverPage", 0, 0, pages.transform, true);
        CronicsHanlder chronicles = Make("Chapters", ui: true).AddComponent<CronicsHanlder>();
        // There are five chronicle texts, matching the five Chapter buttons made below.
        chronicles.cronicas = new[]
        {
            "El agua bendita del pozo de la iglesia.",
            "La Biblia que el padre dejó en la plaza.",
            "El crucifijo de la abuela Flores.",
            "La estampita del santo del pueblo.",
            "El rosario que la Sayona no soporta."
        };
        chronicles.panelReference = Inactive(Make("ChroniclePanel", ui: true));
        chronicles.noCronicsHandler = Inactive(Make("NoChronicles", ui: true));
        chronicles.cronicTitle = Label("ChronicleTitle");
        chronicles.cronicText = Label("ChronicleText");
        for (int i = 1; i <= 5; i++) Make("Chapter" + i, 0, 0, chronicles.transform, true).AddComponent<Button>();
    }

    /// <summary>
    /// The EndText label, which Program watches, is handed to ReadTimer's time field.
    /// </summary>
    static void End() => Make("End").AddComponent<ReadTimer>().time = Label("EndText");
}
