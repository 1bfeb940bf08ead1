// Plays Unity's part for the game's scripts: builds the GamePlay scene in code as the Unity scene holds it
// (art is a blank placeholder), runs frames, and takes the player's actions from standard input, one a line.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using ZenFulcrum.Track;

/// <summary>
/// All scene state lives in the engine's static classes, so calling Start again throws the scene
/// away and builds a fresh one, as each test does; Time.time and PlayerPrefs carry over.
/// </summary>
public static class Program
{
    /// <summary>
    /// A power of two, so frame sums add up without rounding: wait 12 runs 768 frames and moves
    /// Time.time by exactly 12.
    /// </summary>
    const float FrameTime = 1 / 64f;
    // The panels and buttons that the status line names while they show.
    static readonly string[] Shown = { "Skip", "Controls", "Slide", "Buy", "Select", "Unlock", "CamSlider", "Tube_Image", "Main",
        "Game_Pause", "Game_Over", "Rate_Us", "Fade_In", "Loading", "Wind" };

    /// <summary>
    /// Reads actions until standard input ends, and every action, even an unknown one, answers with
    /// one status line.
    /// </summary>
    public static void Main()
    {
        Start();
        for (string line; (line = System.Console.ReadLine()) != null;) Do(line);
    }

    public static void Start()
    {
        // An earlier pause would leave timeScale at 0, and an earlier offline action would leave
        // the network down, so Start restores full speed and the network first.
        Time.timeScale = 1;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Only GamePlay is built, so any other scene the game loads, such as MainMenu, comes up
        // with no objects.
        Engine.BuildScene = name => { if (name == "GamePlay") Build(); };
        SceneManager.LoadScene("GamePlay");
        // The first frame still runs whatever objects are left, with no time passing, and then
        // clears them and builds GamePlay; the second frame gives the new scene its Awake, Start
        // and one Update.
        Engine.Frame(0);
        Engine.Frame(0);
        System.Console.WriteLine(Status());
    }

    public static void Do(string line)
    {
        // The second word names an object by GameObject.Find, which skips hidden objects, so any
        // action aimed at a hidden object does nothing.
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        GameObject player = GameObject.Find("Player"), target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        Collider collider = target?.GetComponent<Collider>();
        switch (w[0])
        {
            case "wait":
                // Seconds become whole frames by rounding: wait 0.1 is round(6.4) = 6 frames, or
                // 0.09375 s, and wait 11.9 is 762 frames, so the two together make exactly 768
                // frames, or 12 s.
                for (int i = (int)System.Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
                break;
            case "enter":
            case "leave":
                // The trigger reaches the player only when the named object has an enabled
                // collider and the player is showing; during the intro the player is hidden, so
                // Find gives null and nothing is sent.
                if (collider && collider.enabled) player?.SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
                break;
            case "hit":
                // A hit makes no collider check, and the Collision it sends carries only the
                // object that was hit.
                if (target) player?.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
                break;
            case "call":
                // The method is called with no argument, and SendMessage prints a line when no
                // behaviour on the object has it.
                target?.SendMessage(w[2]);
                break;
            case "slider":
                // The slider shows only while the game has it on. Its value is stored first and
                // then the controller is told, because this Slider raises no change event of its
                // own.
                GameObject slider = GameObject.Find("CamSlider");
                if (!slider) break;
                slider.GetComponent<Slider>().value = float.Parse(w[1], CultureInfo.InvariantCulture);
                GameObject.Find("GamePlayController").SendMessage("camSlider");
                break;
            case "offline":
            case "online":
                Application.internetReachability = w[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            default:
                System.Console.WriteLine("actions: wait S, enter NAME, leave NAME, hit NAME, call OBJECT METHOD, slider V, offline, online");
                break;
        }
        System.Console.WriteLine(Status());
    }

    /// <summary>What the screen shows: info and cash texts, the panels and buttons up, the camera's target.</summary>
    public static string Status()
    {
        // A hidden text object reads as blank, because Find gives null and string interpolation
        // prints null as nothing.
        string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
        GameObject video = GameObject.Find("Watch_Video");
        // Target is the transform the rig follows, and its parent's name tells which object the
        // camera is on, such as Cars during the intro.
        Transform cam = Object.FindObjectOfType<AutoCam>()?.Target;
        // Only the names whose objects are showing are listed, in the order of Shown.
        return $"[{Application.loadedLevelName}] info: {Text("Info_Text")} | cash: {Text("Cash_Text")} | showing: "
            + string.Join(", ", Shown.Where(n => GameObject.Find(n)))
            + (video ? $", Watch_Video ({video.transform.GetChild(0).GetComponent<Text>().text})" : "")
            + $" | camera on: {cam?.parent.name}/{cam?.name} | time x{Time.timeScale}";
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are world coordinates even for a child.
    /// The object joins the scene when it is constructed and is hidden last.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.position = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>Sets serialized fields, public or private, as Unity's scene loader does.</summary>
    static void Set(object target, params object[] fieldsAndValues)
    {
        // Arguments come in name and value pairs. Each name is looked up on the script's own type,
        // spelled as it is there. A name the type lacks makes GetField return null, so SetValue
        // throws.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
    }

    /// <summary>
    /// Order matters here: Frame runs Awake, Start and Update in the order the objects were
    /// created, then in component order. Player is created before GamePlayController, so its
    /// scripts run first in each frame.
    /// </summary>
    static void Build()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Animation>();
        // Canvas children start hidden unless a caller asks otherwise, and the game's scripts turn
        // them on.
        GameObject Ui(string name, bool active = false) => Make(name, canvas, active: active);
        Button ButtonOf(string name, bool active = false) => Ui(name, active).AddComponent<Button>();
        Material Mat(string name) => new Material { name = name };
        AudioClip Clip(string name) => new AudioClip { name = name };

        var slider = Ui("CamSlider").AddComponent<Slider>();
        // Watch_Video's only child is the Text that Status and the tests read as child 0.
        GameObject controls = Ui("Controls", true), watch = Ui("Watch_Video");
        Make("Text", watch).AddComponent<Text>().text = "WATCH Video to get more Cash.";

        // The Main Camera is a child of the rig, so the camera's yaw shows in its local rotation,
        // and Camera.main finds it by the MainCamera tag.
        GameObject cars = Make("Cars"), rig = Make("AutoCam", z: -10);
        cars.AddComponent<Animation>();
        rig.AddComponent<AutoCam>();
        Make("Main Camera", rig, "MainCamera", z: -10).AddComponent<Camera>();

        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        // Wind starts hidden, and the tests expect it to show while a slide runs.
        Make("Wind", sound, active: false);
        Set(sound.AddComponent<SoundManager>(), "ButtonClick", Clip("ButtonClick"), "SlideSound", Clip("SlideSound"),
            "SwimingSound", Clip("SwimingSound"), "ElevatorSound", Clip("ElevatorSound"), "SplashSound", Clip("SplashSound"));

        // exit is the pool's way out at x 25. Player's children are in the order Body, CamTarget,
        // Model, Arrow.
        GameObject exit = Make("exit", x: 25), player = Make("Player");
        exit.AddComponent<BoxCollider>();
        Make("Body", player);
        Make("CamTarget", player, y: 2);
        Make("Model", player); // child 2, hidden in the elevator
        GameObject arrow = Make("Arrow", player, y: 3);
        // The arrow points at the nearest of the three guides, and the tests expect it to face the
        // exit while the player is in the pool.
        Set(arrow.AddComponent<Arrow>(), "arrow_1", Make("Guide1", z: 20), "arrow_2", Make("Guide2", x: -5, y: 30, z: 25),
            "arrow_3", Make("Guide3", x: 5, y: 30, z: 25), "Pool_Exit_Point", exit);
        player.AddComponent<Animator>();

        GameObject gamePlay = Make("GamePlayController");
        // The buttons made here start hidden.
        Set(player.AddComponent<PlayerManager>(), "Slide_Button", ButtonOf("Slide"), "Game_Play_Controller", gamePlay, "Camera", rig,
            "Water_Splash", Make("Splash", active: false), "Arrow", arrow, "Cam_Slider", slider, "Watch_Video_Panel", watch,
            "canvas", canvas.AddComponent<Canvas>(), "Info_Image", Ui("Info_Image", true).AddComponent<Image>(),
            "Tube_Image", Ui("Tube_Image").AddComponent<Image>(), "Info_Text", Ui("Info_Text", true).AddComponent<Text>(),
            "Cash_Text", Ui("Cash_Text", true).AddComponent<Text>(), "Buy_Button", ButtonOf("Buy"), "Slelect_SLide_Btn", ButtonOf("Select"),
            "Unlock_Slide_Btn", ButtonOf("Unlock"), "R1", Mat("Red"), "Y1", Mat("Yellow"), "B1", Mat("Blue"),
            "R2", Mat("Red2"), "Y2", Mat("Yellow2"), "B2", Mat("Blue2"));
        Set(gamePlay.AddComponent<GamePlayController>(), "slider", slider, "player_controls", controls,
            "player_car", Make("PlayerCar", cars).transform, "SkipAnim", ButtonOf("Skip", true), "Player", player,
            "Game_Over_Panel", Ui("Game_Over"), "Level_Complete_Panel", Ui("Level_Complete"), "Game_Pause_Panel", Ui("Game_Pause"),
            "canvas", canvas, "Main_Panel", Ui("Main"), "Watch_Vdeo_Panel", watch, "Rate_Us_Panel", Ui("Rate_Us"),
            "fade_in_panel", Ui("Fade_In"), "Loading_Panel", Ui("Loading"));

        // Station and Elevator_System share z 20. Up sits 30 higher, so the elevator ride goes
        // from y 0 to y 30, and FallDetector carries the Dead tag below the floor.
        GameObject station = Make("Station", z: 20), elevator = Make("Elevator_System", station, z: 20);
        station.AddComponent<BoxCollider>();
        station.AddComponent<Animation>();
        elevator.AddComponent<BoxCollider>();
        Make("CamTarget", elevator, y: 2, z: 18);
        Make("UpperEnd", station, y: 30, z: 22).AddComponent<BoxCollider>();
        Make("FallDetector", station, "Dead", y: -5).AddComponent<BoxCollider>();
        Make("PlayerPosition", station, y: 30, z: 22);
        Make("PlayerLook", station, x: 8, y: 30, z: 22);
        Set(elevator.AddComponent<ElevatorSystem>(), "up_position", Make("Up", station, y: 30, z: 20).transform,
            "down_position", Make("Down", station, z: 20).transform);

        // Six tube spots, each named by its price and tagged with its tube, so the tests walk into
        // them by price, as "enter 80" does for RedTube.
        foreach (var (price, tube) in new[] { ("0", "YellowTube"), ("80", "RedTube"), ("100", "BlueTube"), ("120", "YellowTube2"), ("130", "BlueTube2"), ("150", "RedTube2") })
            Make(price, tag: tube, y: 30, z: 26).AddComponent<BoxCollider>();
        // Two slides, Track1 at x -5 and Track3 at x 5. Each holds a hidden cart with the single
        // and double tube meshes, and a CartStart the cart is put back to.
        foreach (var (name, x) in new[] { ("Track1", -5), ("Track3", 5) })
        {
            GameObject slide = Make(name, tag: "SlideTrack", x: x, y: 30, z: 25), cart = Make("Cart", slide, active: false, x: x, y: 30, z: 25);
            slide.AddComponent<BoxCollider>();
            cart.AddComponent<TrackCart>();
            Make("Tube", cart, active: false).AddComponent<MeshRenderer>();
            Make("DoubleTube", cart, active: false).AddComponent<MeshRenderer>();
            Make("CamTarget", cart, x: x, y: 32, z: 25);
            Make("Track", slide).AddComponent<Track>();
            Make("CartStart", slide, x: x, y: 30, z: 25);
        }
        // Water starts the pool part of the game; Rock, tagged Dead, ends the game when hit.
        Make("Water", tag: "Water", x: 20).AddComponent<BoxCollider>();
        Make("Rock", tag: "Dead", x: 10).AddComponent<BoxCollider>();

        // Five fade images, all showing from the start. The first begins fully transparent, so
        // TestScript has a fade-in to run.
        var images = Enumerable.Range(1, 5).Select(i => Ui("Fade" + i, true).AddComponent<Image>().gameObject).ToArray();
        images[0].GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Set(Make("TestScript").AddComponent<TestScript>(), "b1", images[0], "b2", images[1], "b3", images[2], "b4", images[3], "b5", images[4]);
    }
}
