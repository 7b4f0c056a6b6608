// The start: a console program that does the Unity engine's part for the game. It builds the scenes
// (as a designer would wire them in the editor, with blank placeholder shapes for the art), runs the
// frames and feeds typed input to the engine stand-in. Every behaviour comes from the game's own classes.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WELVIZO;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the chain of state assets and the scene builders once in SetUp, then turns each typed
/// line into input changes and fixed 1/60 s engine steps. The static state fields are shared by the
/// scene builders, which hand them to the game's components, and by the look command, which reads
/// them back. Every input change is followed by at least one frame step, so the game sees a press
/// and its release in separate frames. Errors from bad input are printed and the loop goes on; only
/// "quit" or the end of input stops it.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60f;
    /// <summary>
    /// Layer numbers for the vase and the filling; the tools' layer masks are built from them, so 1
    /// &lt;&lt; 8 = 256 lets the sander's mask hit only the vase.
    /// </summary>
    const int VaseLayer = 8, FillingLayer = 9;

    // The state assets, as the project would keep them.
    public static MenuState menu;
    public static HammerState hammer;
    public static DroppingState dropping;
    public static SandingState sanding;
    public static PaintingState painting;
    public static GluingState gluing;
    public static ScoringState scoring;

    static void Main()
    {
        SetUp();
        Console.WriteLine("WELVIZO - commands: wait <seconds>, click, mousedown, mouseup, mouse <x> <y> [seconds],");
        Console.WriteLine($"key <KeyCode> [down|up], tap <object>, look, quit. The screen is {Screen.width}x{Screen.height}.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces between words are ignored and a blank
            // line is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                Command(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Only parse and argument errors are caught here: a missing number such as "mouse
                // 10" gives IndexOutOfRangeException, "mouse x 5" gives FormatException, and an
                // unknown key or command gives ArgumentException.
                Console.WriteLine($"? {line}: {e.Message}");
            }
        }
    }

    /// <summary>Runs one typed command, e.g. "mouse 960 540 0.5".</summary>
    public static void Command(params string[] words)
    {
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(words[1]), Frame);
                break;
            case "click":
                // A click is two frames: the button goes down with one step and comes up with the
                // next.
                Press(KeyCode.Mouse0, true);
                Press(KeyCode.Mouse0, false);
                break;
            case "mousedown":
                Press(KeyCode.Mouse0, true);
                break;
            case "mouseup":
                Press(KeyCode.Mouse0, false);
                break;
            case "mouse":
                Vector3 from = Input.mousePosition, to = new Vector3(Number(words[1]), Number(words[2]), 0);
                // The move is split into frames of 1/60 s, so "mouse 960 540 0.5" takes round(0.5
                // / (1/60)) = 30 frames; without a time, or with a time that rounds to zero or
                // below, it takes one frame.
                int frames = words.Length > 3 ? Math.Max(1, (int)Math.Round(Number(words[3]) / Frame)) : 1;
                for (int i = 1; i <= frames; i++)
                {
                    // The step starts at 1 and ends at frames, so the first frame has already
                    // moved and the last lands exactly on the target.
                    Input.SetMousePosition(Vector3.Lerp(from, to, (float)i / frames));
                    EngineHost.Step(Frame);
                }
                break;
            case "key":
                // The key name is matched case-insensitively; an unknown name throws
                // ArgumentException, which Main prints.
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                // With no third word the key goes down and then up, each in its own frame; "down"
                // or "up" does only that half, and any other word does nothing.
                if (words.Length < 3 || words[2] == "down") Press(key, true);
                if (words.Length < 3 || words[2] == "up") Press(key, false);
                break;
            case "tap":
                // The remaining words are joined back together, so names with spaces such as "tap
                // Main Camera" work; the first object with that exact name is used.
                string name = string.Join(" ", words.Skip(1));
                GameObject target = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
                if (!target)
                {
                    Console.WriteLine($"no active object named {name}");
                    return;
                }
                // The stand-in for Unity's routing of a mouse click to the UI element under it.
                ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                EngineHost.Step(Frame);
                break;
            case "look":
                Console.Write(EngineHost.Describe());
                Console.WriteLine($"hammer bits kept: {string.Join(", ", hammer.BitsCollected)}");
                Console.WriteLine($"bits caught: {string.Join(", ", dropping.RamenTransformList.Select(bit => bit.bitName))}");
                foreach (RamenFilling filling in Object.FindObjectsOfType<RamenFilling>())
                {
                    Console.WriteLine($"{filling.name} sanded: {filling.GetSandingCompletion():P0}");
                }
                break;
            default:
                // Main's exception filter prints this as "? <line>: unknown command".
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on systems whose decimal separator is a
    /// comma.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Press(KeyCode key, bool down)
    {
        Input.SetKey(key, down);
        EngineHost.Step(Frame);
    }

    /// <summary>The project's assets and scenes, then the boot scene.</summary>
    public static void SetUp()
    {
        // The states are made back to front because each one needs its next state when it is
        // created: Menu, Hammer, Dropping, Sanding, Painting, Gluing, then Scoring, which has no
        // next state.
        scoring = State<ScoringState>("Scoring", null);
        gluing = MiniGame<GluingState>("Gluing", scoring, 5, "Gluing", "Glue the pieces back together.");
        painting = MiniGame<PaintingState>("Painting", gluing, 10, "Painting", "Hold the button and sweep the spray across the filling.");
        sanding = MiniGame<SandingState>("Sanding", painting, 10, "Sanding", "Hold the button on the vase and rub it smooth.");
        dropping = MiniGame<DroppingState>("Dropping", sanding, 10, "Dropping", "Hold the button to drop your bits into the bowl.");
        hammer = MiniGame<HammerState>("Hammer", dropping, 15, "Hammer Time", "Hold the button to charge the hammer, let go to smash the ramen.");
        menu = State<MenuState>("Menu", hammer);

        // Each ramen piece is registered under "Ramen/" and its own name, for example
        // "Ramen/RamenAB".
        foreach (GameObject piece in RamenPieces())
        {
            EngineHost.RegisterAsset("Ramen/" + piece.name, piece);
        }

        // Scenes are registered as builder callbacks under the names that the states' stateScene
        // fields hold.
        EngineHost.RegisterScene("Menu", MenuScene);
        EngineHost.RegisterScene("Hammer", HammerScene);
        EngineHost.RegisterScene("Dropping", DroppingScene);
        EngineHost.RegisterScene("Sanding", SandingScene);
        EngineHost.RegisterScene("Painting", PaintingScene);
        EngineHost.RegisterScene("Gluing", () => MiniGameUI<MiniGameManagerBase>("GluingGame", gluing));
        EngineHost.RegisterScene("Scoring", () => new GameObject("ScoreText").AddComponent<TextMeshProUGUI>().text = "Thanks for playing! Click to play again.");

        // The boot scene holds the objects meant to last across scenes; the StateManager is told
        // to begin with the menu state.
        EngineHost.Build(() =>
        {
            var stateManager = Persistent<StateManager>("StateManager");
            EngineHost.SetField(stateManager, "initialState", menu);
            Persistent<SceneTransition>("SceneTransition");
            Persistent<WELVIZOAudioManager>("AudioManager");
        });
        // One step runs the boot scene's first frame before any command is read.
        EngineHost.Step(Frame);
    }

    static T State<T>(string scene, BaseState next) where T : BaseState
    {
        var state = ScriptableObject.CreateInstance<T>();
        // The asset name is the scene name plus "State", for example "HammerState".
        state.name = scene + "State";
        EngineHost.SetField(state, "stateScene", scene);
        EngineHost.SetField(state, "nextState", next);
        return state;
    }

    static T MiniGame<T>(string scene, BaseState next, float time, string title, string description) where T : BaseMiniGameState
    {
        T state = State<T>(scene, next);
        EngineHost.SetField(state, "time", time);
        EngineHost.SetField(state, "title", title);
        EngineHost.SetField(state, "description", description);
        EngineHost.SetField(state, "gameCompletedStrings", new[] { "Well done!", "Not bad at all.", "The ramen will remember this." });
        return state;
    }

    static T Persistent<T>(string name) where T : Component
    {
        T component = new GameObject(name).AddComponent<T>();
        EngineHost.SetField(component, "dontDestroyOnLoad", true);
        return component;
    }

    /// <summary>
    /// A radius of zero adds no collider, so the object is only a transform.
    /// </summary>
    static GameObject Thing(string name, Vector3 position, float radius = 0, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        if (radius > 0) go.AddComponent<SphereCollider>().radius = radius;
        return go;
    }

    static T MainCamera<T>(Vector3 position, float tilt) where T : Component
    {
        GameObject cam = Thing("Main Camera", position);
        // The tag is what lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(tilt, 0, 0);
        cam.AddComponent<Camera>();
        // When T is Camera, the camera added above is returned rather than a second one; otherwise
        // T, such as a mover, is added next to the camera.
        return typeof(T) == typeof(Camera) ? cam.GetComponent<T>() : cam.AddComponent<T>();
    }

    /// <summary>A solid sphere with no rigidbody whose top is the plane y = 0: the table.</summary>
    static void Table() => Thing("Table", new Vector3(0, -50, 0), 50);

    /// <summary>The mini-game's manager with its panel: title, description, end text, timer and button.</summary>
    static T MiniGameUI<T>(string name, BaseMiniGameState state) where T : MiniGameManagerBase
    {
        var panel = new GameObject("MiniGameUI");
        panel.AddComponent<Canvas>();
        Animator animator = panel.AddComponent<Animator>();
        TPart Child<TPart>(string childName) where TPart : Component
        {
            var child = new GameObject(childName);
            // Passing false keeps the child's local pose, so each UI part sits at the panel's
            // origin.
            child.transform.SetParent(panel.transform, false);
            return child.AddComponent<TPart>();
        }
        // The manager lives on its own object, not under the panel, and gets the panel's parts and
        // its Animator through its serialized fields.
        T manager = new GameObject(name).AddComponent<T>();
        EngineHost.SetField(manager, "miniGame", state);
        EngineHost.SetField(manager, "titleText", Child<TextMeshProUGUI>("Title"));
        EngineHost.SetField(manager, "descriptionText", Child<TextMeshProUGUI>("Description"));
        EngineHost.SetField(manager, "gameEndText", Child<TextMeshProUGUI>("GameEndText"));
        EngineHost.SetField(manager, "remainingTimeSlider", Child<Slider>("TimeSlider"));
        EngineHost.SetField(manager, "startButton", Child<Button>("StartButton"));
        EngineHost.SetField(manager, "miniGameUIAnimator", animator);
        return manager;
    }

    static void MenuScene()
    {
        MainCamera<Camera>(new Vector3(0, 1, -2), 0);
        var menuObject = new GameObject("Menu").AddComponent<Menu>();
        EngineHost.SetField(menuObject, "backgroundAudio", new AudioClip { name = "MenuMusic", length = 90 });
        EngineHost.SetField(menuObject, "nextSceneName", "Hammer");
    }

    static void HammerScene()
    {
        Table();
        new GameObject("RamenManager").AddComponent<RamenManager>();
        // The table's top is y = 0 and the whole ramen has radius 0.3, so a spawn height of 0.31
        // puts it just above the table.
        GameObject spawnPoint = Thing("RamenSpawnPoint", new Vector3(0, 0.31f, 0));
        EngineHost.SetField(MiniGameUI<HammerMiniGameState>("HammerGame", hammer), "ramenSpawnPoint", spawnPoint.transform);

        GameObject hammerObject = Thing("Hammer", Vector3.zero);
        hammerObject.AddComponent<Animator>();
        hammerObject.AddComponent<ChargePower>();
        var thud = ScriptableObject.CreateInstance<SimpleAudioEvent>();
        thud.clips = new[] { new AudioClip { name = "Thud", length = 0.4f } };
        EngineHost.SetField(hammerObject.AddComponent<HammerAction>(), "hammerHit", thud);
        // The camera tilted 45 degrees carries the mover that drives the hammer.
        MainCamera<MoveObject>(new Vector3(0, 1.5f, -1.5f), 45).controlledObject = hammerObject;
    }

    static void DroppingScene()
    {
        MainCamera<Camera>(new Vector3(0, 1, -2), 20);
        Table();
        var manager = MiniGameUI<DroppingMiniGameManager>("DroppingGame", dropping);
        var spawner = Thing("BitSpawner", new Vector3(0, 1.5f, 0)).AddComponent<BitSpawner>();
        EngineHost.SetField(spawner, "hammerState", hammer);
        EngineHost.SetField(spawner, "miniGameManager", manager);
        GameObject bowl = Thing("Bowl", new Vector3(0, 0.5f, 0), 0.5f);
        // As a trigger the bowl does not stop falling bits, so they pass into it instead of
        // bouncing off.
        bowl.GetComponent<SphereCollider>().isTrigger = true;
        EngineHost.SetField(bowl.AddComponent<BitCollector>(), "droppingState", dropping);
    }

    static void SandingScene()
    {
        MiniGameUI<MiniGameManagerBase>("SandingGame", sanding);
        // Radius 0.4 at height 0.4 makes the vase's bottom touch y = 0; its layer is the one the
        // sander's mask selects.
        GameObject vase = Thing("Vase", new Vector3(0, 0.4f, 0), 0.4f, VaseLayer);
        vase.AddComponent<RamenFilling>();

        GameObject sander = Thing("Sander", Vector3.zero);
        Thing("SanderPad", Vector3.zero).transform.SetParent(sander.transform, false);
        // The pad sits 0.05 above the sander's origin and is used as the sanding action's
        // hitPosition.
        sander.transform.GetChild(0).localPosition = new Vector3(0, 0.05f, 0);
        var sandingAction = sander.AddComponent<SandingAction>();
        EngineHost.SetField(sandingAction, "hitPosition", sander.transform.GetChild(0));
        EngineHost.SetField(sandingAction, "sandingSource", sander.AddComponent<AudioSource>());

        var mover = MainCamera<MoveObjectSander>(new Vector3(0, 2, -2), 45);
        mover.controlledObject = sander;
        EngineHost.SetField(mover, "plane", new Vector4(0, 1, 0, 0));
        EngineHost.SetField(mover, "sandingSystem", sander.AddComponent<ParticleSystem>());
        EngineHost.SetField(mover, "layermask", new LayerMask { value = 1 << VaseLayer });
    }

    static void PaintingScene()
    {
        MiniGameUI<MiniGameManagerBase>("PaintingGame", painting);
        GameObject filling = Thing("Filling", Vector3.zero, 0.5f, FillingLayer);
        // RamenFillingPaint takes this renderer's colour at the first coat and blends it toward
        // the paint colour.
        filling.AddComponent<Renderer>();
        filling.AddComponent<RamenFillingPaint>();

        // The can sits between the filling at the origin and the camera at z = -3.
        GameObject can = Thing("SprayCan", new Vector3(0, 0, -1));
        var spray = can.AddComponent<PaintAction>();
        EngineHost.SetField(spray, "canParticles", can.AddComponent<ParticleSystem>());
        EngineHost.SetField(spray, "paintingSource", can.AddComponent<AudioSource>());
        EngineHost.SetField(spray, "layermask", new LayerMask { value = 1 << FillingLayer });

        var mover = MainCamera<MoveObjectPlane>(new Vector3(0, 0, -3), 0);
        mover.controlledObject = can;
        EngineHost.SetField(mover, "plane", new Vector4(0, 0, 1, 1));
    }

    /// <summary>The ramen: a block of bits inside bits, and each piece on its own for the dropping game.</summary>
    static GameObject[] RamenPieces()
    {
        // Builds a bit with a sphere collider and a rigidbody, plus two smaller copies of itself
        // for each level above one.
        GameObject Bit(string name, float radius, int levels)
        {
            GameObject bit = Thing(name, Vector3.zero, radius);
            bit.AddComponent<Rigidbody>();
            bit.AddComponent<RamenBit>();
            if (levels > 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    GameObject smaller = Bit(name + (char)('A' + i), radius * 0.6f, levels - 1);
                    // Children start inactive, so RamenBit.OnEnable does not add them to the
                    // RamenManager until Break activates them.
                    smaller.SetActive(false);
                    smaller.transform.SetParent(bit.transform, false);
                    // The two halves sit side by side on x, each 0.4 of the parent's radius from
                    // its centre, and are named with A or B added, such as RamenA.
                    smaller.transform.localPosition = new Vector3(i == 0 ? -radius * 0.4f : radius * 0.4f, 0, 0);
                }
            }
            return bit;
        }
        // The radius is 0.3 * 0.6^(3 - levels): 0.3 for level 3, 0.18 for level 2 and 0.108 for
        // level 1, the same sizes the nested pieces get from the 0.6 shrink, so each standalone
        // prefab matches the piece of that name inside the whole ramen.
        return new[] { ("Ramen", 3), ("RamenA", 2), ("RamenB", 2), ("RamenAA", 1), ("RamenAB", 1), ("RamenBA", 1), ("RamenBB", 1) }
            .Select(p => EngineHost.Prefab(() => Bit(p.Item1, 0.3f * (float)Math.Pow(0.6, 3 - p.Item2), p.Item2))).ToArray();
    }
}
