// The host's part: builds in code the scene that the Unity editor would hold, from the real
// classes of src/, with blank placeholders for the art, and loads it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// The scene's root objects in the order Build returns them, which is also the order they wake
    /// in Engine.Load; Host.Show walks them to print the whole scene. Null until the first Load.
    /// </summary>
    public static GameObject[] roots;

    /// <summary>
    /// Unloads the scene that runs, loads a new one and runs its first frame.
    /// </summary>
    public static void Load()
    {
        // Destroys the previous scene's objects, coroutines and held input and clears the loaded
        // flag, so Build below runs outside any loaded scene.
        Engine.Unload();
        // While nothing is loaded, the objects Build makes are not live, so adding components and
        // setting fields sends no Awake, OnEnable or Start; every value is set before any script
        // wakes.
        roots = Build();
        Engine.Load(roots);
        // Start only runs inside a Step, so this frame gives every waking script its Start and
        // first Update before the host reads any input.
        Engine.Step();
    }

    private static GameObject[] Build()
    {
        GameMgr gm = Make("GameMgr", null).AddComponent<GameMgr>();
        gm.maxWidth = 20;
        gm.maxHeight = 12;
        gm.actionDelay = 3;
        gm.culpritsPerTheft = 7;
        gm.colors = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.6f, 0.2f), new Color(0.9f, 0.8f, 0.1f) };
        Art(Make("Demon", gm.gameObject, false));

        GameObject canvas = Make("Canvas", null);
        // Every menu is made inactive, and GameObject.Find skips objects that are not running, so
        // the host cannot press a menu's buttons until something activates that menu.
        gm.mainMenu = Make("Main Menu", canvas, false);
        MakeButton("Play", gm.mainMenu, gm.toGame);
        MakeButton("Credits", gm.mainMenu, gm.toCredit);
        MakeButton("Tutorial", gm.mainMenu, gm.toTuto);
        gm.creditMenu = Make("Credits Menu", canvas, false);
        Art(Make("Credits Text", gm.creditMenu));
        MakeButton("Back", gm.creditMenu, gm.toMainMenu);
        gm.tutorialMenu = Make("Tutorial Menu", canvas, false);
        TutorMenu tutor = gm.tutorialMenu.AddComponent<TutorMenu>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject page = Art(Make("Page " + i, gm.tutorialMenu, i == 1));
            // Only page 1 starts active; pages 1 and 2 get a Next that turns the page, while page
            // 3's Next calls toGame because the test i < 3 fails for i = 3.
            MakeButton("Next", page, i < 3 ? tutor.nextPage : gm.toGame);
        }
        gm.winMenu = Make("Win Menu", canvas, false);
        foreach (string ending in new[] { "complete", "player2Win", "player1Win" })
        {
            Art(Make(ending, gm.winMenu, false));
        }
        MakeButton("Back", gm.winMenu, gm.toMainMenu);
        gm.messageText = Art(Make("Message Text", canvas, false));

        gm.inGameMenu = Make("In-Game Menu", canvas, false);
        gm.inGameMenu.AddComponent<Accusation>().monkInnocent = "That monk was innocent!";
        gm.barManager = Make("Bar Manager", gm.inGameMenu);
        SliderManager bar = gm.barManager.AddComponent<SliderManager>();
        bar.barIncreaseSpeed = 0.005f;
        bar.startLevel = 0.1f;
        bar.barIncreaseForSorting = 0.1f;
        bar.barInertiaForSorting = 0.0002f;
        bar.barIncreaseForMarching = 0.05f;
        bar.barInertiaForMarching = 0.00015f;
        bar.barIncreaseForWhirling = 0.05f;
        bar.barInertiaForWhirling = 0.00015f;
        bar.barIncreaseForGenuflexion = 0.03f;
        bar.barInertiaForGenuflexion = 0.0001f;
        bar.barIncreaseForTorch = 0.03f;
        bar.barInertiaForTorch = 0.0001f;
        bar.barIncreaseForSuspect = -0.05f;
        bar.barInertiaForSuspect = -0.001f;
        bar.barIncreaseForWrongAccusation = -0.2f;
        bar.barInertiaForWrongAccusation = -0.001f;
        Make("Blood Bar", gm.barManager).AddComponent<Image>();
        GameObject lich = Art(Make("Lich", gm.barManager));
        lich.AddComponent<Lich>();
        // A trigger named evo1 or evo2 moves this Animator to lichEvo1 or lichEvo2; any other
        // trigger moves it to a state of the trigger's own name.
        lich.AddComponent<Animator>().transitions = new() { { "evo1", "lichEvo1" }, { "evo2", "lichEvo2" } };

        GameObject radio = Make("RadioButton", gm.inGameMenu);
        RadioButton radioButton = radio.AddComponent<RadioButton>();
        // The first three orders get the RadioButton block's radioButtonLogic and the last two the
        // NormalButton block's, so each block's logic is called only with its own buttons.
        Order("Sorting", radio, gm.sendActionOne, radioButton.radioButtonLogic);
        Order("Marching", radio, gm.sendActionTwo, radioButton.radioButtonLogic);
        Order("Whirling", radio, gm.sendActionThree, radioButton.radioButtonLogic);
        GameObject normal = Make("NormalButton", gm.inGameMenu);
        NormalButton normalButton = normal.AddComponent<NormalButton>();
        Order("Kneel", normal, gm.sendActionFour, normalButton.radioButtonLogic);
        Order("Torch", normal, gm.sendActionFive, normalButton.radioButtonLogic);

        // Temple and Prefabs are inactive roots, so nothing under them runs: the prefabs'
        // components get no Awake, Update or trigger messages.
        gm.temple = Make("Temple", null, false);
        Temple temple = gm.temple.AddComponent<Temple>();
        temple.monksCount = 66;
        GameObject prefabs = Make("Prefabs", null, false);
        temple.monkPrefabs = gm.colors.Select(color => MonkPrefab(prefabs, color)).ToArray();
        temple.suspicionPrefab = Make("Suspicion", prefabs);
        // Instantiate copies field values, so each copy of the marker starts with its behaviour
        // and its renderer disabled, as set here.
        temple.suspicionPrefab.AddComponent<SuspicionMarker>().enabled = false;
        Art(temple.suspicionPrefab).GetComponent<Renderer>().enabled = false;

        gm.background = Art(Make("Background", null));
        Vector3[] spots = { new Vector3(-7, 4, 0), new Vector3(7, -4, 0), new Vector3(0, -5, 0) };
        for (int i = 0; i < spots.Length; i++)
        {
            GameObject relic = Art(Make("Relic " + (i + 1), gm.background));
            // Background sits at the origin, so these world positions equal the local ones; each
            // relic is a 1 by 1 trigger box, which a monk's 0.6 box enters when their centres are
            // less than (1 + 0.6) / 2 = 0.8 apart on both axes.
            relic.transform.position = spots[i];
            relic.AddComponent<StealableObject>();
            relic.AddComponent<Collider2D>().isTrigger = true;
        }

        GameObject sound = Make("SoundManager", null);
        sound.AddComponent<SoundManager>();
        string[] music = { "Intro Music", "Scene Music", "Outro Music Good", "Outro Music Evil" };
        // One source per music name and one per SoundManager.Sfx member, named after the member
        // with " (1)" appended.
        foreach (string source in music.Concat(Enum.GetNames(typeof(SoundManager.Sfx)).Select(sfx => sfx + " (1)")))
        {
            // Missing sounds: the music loops, and every effect is a blank clip of one second.
            AudioSource audioSource = Make(source, sound).AddComponent<AudioSource>();
            // Only the four music sources loop; an effect counts as playing for 60 frames after it
            // is enabled.
            audioSource.loop = music.Contains(source);
            audioSource.clipLength = 1;
            audioSource.enabled = false;
        }

        GameObject camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        return new[] { gm.gameObject, canvas, gm.temple, prefabs, gm.background, sound, camera };
    }

    /// <summary>
    /// A monk of one colour, inactive, as the Temple instantiates it.
    /// </summary>
    private static GameObject MonkPrefab(GameObject holder, Color color)
    {
        // Made inactive, so Instantiate's copies, which keep activeSelf and the tag, also start
        // inactive until something activates them.
        GameObject monk = Make("Monk", holder, false);
        monk.tag = "Monk";
        monk.AddComponent<Monk>().speed = 0.05f;
        monk.AddComponent<NPC>();
        monk.AddComponent<PC>().enabled = false;
        monk.AddComponent<SortingRitual>().enabled = false;
        monk.AddComponent<MarchingRitual>().enabled = false;
        WhirlingRitual whirling = monk.AddComponent<WhirlingRitual>();
        whirling.minTurnCheckPeriod = 20;
        whirling.enabled = false;
        foreach (PrayerRitual prayer in new PrayerRitual[] { monk.AddComponent<TorchRitual>(), monk.AddComponent<GenuflexionRitual>() })
        {
            prayer.maxExtraDelay = 30;
            prayer.enabled = false;
        }
        monk.AddComponent<Animator>();
        monk.AddComponent<Collider2D>().size = new Vector2(0.6f, 0.6f);
        // The Rigidbody2D makes the monk the moving body in trigger checks; without it a monk
        // would never enter a relic's trigger.
        monk.AddComponent<Rigidbody2D>();
        Art(monk).GetComponent<Renderer>().color = color;
        return monk;
    }

    /// <summary>
    /// A new object is at the world origin, and setting a parent keeps the world position, so every
    /// object made here starts at the origin whatever its parent's position.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Missing art: a blank sprite.
    /// </summary>
    private static GameObject Art(GameObject gameObject)
    {
        gameObject.AddComponent<Renderer>();
        return gameObject;
    }

    private static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// An order button also locks the order buttons through its block's radioButtonLogic.
    /// </summary>
    private static void Order(string name, GameObject parent, Action send, Action<Button> lockout)
    {
        Button button = MakeButton(name, parent, send);
        // Listeners run in the order added: send first, then the lockout with this button; an
        // exception in one is logged and the other still runs.
        button.onClick.AddListener(() => lockout(button));
    }
}
