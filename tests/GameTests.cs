/*
 * Plays the example host under xUnit, one scripted session per test, and checks what shows on
 * screen, what reaches the console and what is saved in PlayerPrefs. xUnit makes a new instance
 * for each test, and its constructor wipes PlayerPrefs, sends the console into a log and starts
 * the GamePlay scene, so every test begins as a first launch. Actions go through Program.Do as
 * text lines, the same as typed input. The helpers read back only what is showing, since
 * GameObject.Find skips hidden objects. The engine, clock, prefs file and console are static and
 * shared, which is why the assembly turns off parallel tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's scene on a first launch and plays it as a person would.</summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console, including the status line that each action
    /// prints.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Empties the saved prefs and writes the empty file, so the scene built next sees a first
        // launch.
        PlayerPrefs.DeleteAll();
        // Output is captured before Start, so the analytics line from building the scene is
        // already in the log.
        Console.SetOut(log);
        Program.Start();
    }

    static void Do(params string[] actions) { foreach (string a in actions) Program.Do(a); }
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Relies on Object's conversion to bool, so a hidden or missing object reads as false.
    /// </summary>
    static bool Showing(string name) => GameObject.Find(name);
    /// <summary>
    /// These throw when the text object is hidden, because Find gives null.
    /// </summary>
    static string Info => Find("Info_Text").GetComponent<Text>().text;
    static string Cash => Find("Cash_Text").GetComponent<Text>().text;
    static string VideoText => Find("Watch_Video").transform.GetChild(0).GetComponent<Text>().text;
    /// <summary>
    /// Names the object the camera is on, for example Cars during the intro or Player when
    /// following Player/CamTarget.
    /// </summary>
    static string CameraOn => UnityEngine.Object.FindObjectOfType<AutoCam>().Target.parent.name;
    static Vector3 Forward(Transform t) => t.rotation * new Vector3(0, 0, 1);
    /// <summary>
    /// A unit vector from one object to the other. Assert.Equal compares Vector3 through Equals,
    /// which accepts a difference under 0.00001.
    /// </summary>
    static Vector3 Toward(Transform from, Transform to) => (to.position - from.position) * (1 / Vector3.Distance(from.position, to.position));
    /// <summary>
    /// Returns the log and empties it, so the next asserts see only new output.
    /// </summary>
    string Said() { string s = log.ToString(); log.GetStringBuilder().Clear(); return s; }

    static void Skip() => Do("call GamePlayController Skip_Car_Animation");

    /// <summary>Goes up the tower, takes tube NAME (unlocked) and starts a ride on Track1.</summary>
    static void Ride(string tube = "0") => Do("call GamePlayController Skip_Car_Animation", "enter Station", "enter Elevator_System", "wait 20",
        "enter UpperEnd", "enter " + tube, "call Player Select_Tube", "leave " + tube, "enter Track1", "call Player On_Slide_Button");

    [Fact]
    public void IntroHandsOverToThePlayerAfter12Seconds()
    {
        // Said here still holds the output from Start, which the constructor captured.
        Assert.Equal("Welcome to the Water Park.", Info);
        Assert.Contains("analytics: GamePlay", Said());
        Assert.Equal("Cars", CameraOn);
        // 762 frames leave the intro running. The following 6 frames bring the total to exactly
        // 768 frames, or 12 s, when the hand-over must happen.
        Do("wait 11.9");
        Assert.False(Showing("Player"));
        Do("wait 0.1");
        Assert.Equal("Follow the arrow to reach the Slides.", Info);
        Assert.True(Showing("Player") && Showing("Controls") && !Showing("Skip"));
        Assert.Equal("Player", CameraOn);
    }

    [Fact]
    public void SkipHandsOverAtOnceAndThePending12SecondCallDoesNothing()
    {
        Skip();
        Assert.True(Showing("Player") && !Showing("Skip"));
        Assert.False(Find("Cars").GetComponent<Animation>().IsPlaying("Car"));
        // These 12 seconds let the intro's pending call come due after the skip, and the elevator
        // prompt must still stand.
        Do("enter Station", "wait 12");
        Assert.Equal("Enter in elevator to go up.", Info);
    }

    [Fact]
    public void PauseHoldsTimeAndResumeLetsItRun()
    {
        // With timeScale at 0, the frames add no time, so the Player is still hidden 20 seconds
        // later. The 12 seconds after resuming complete the intro.
        Do("call GamePlayController On_Puase_Button", "wait 20");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Showing("Game_Pause") && Showing("Main") && !Showing("Player"));
        Do("call GamePlayController On_Resume_Button", "wait 12");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!Showing("Game_Pause") && !Showing("Main") && Showing("Player"));
    }

    [Fact]
    public void RestartAndMainMenuLoadTheirScene2SecondsLater()
    {
        // 1.9 s is 122 frames and the next 0.1 s is 6 more, which makes 128 frames, exactly 2 s.
        // The load ends that frame and builds a new scene whose Loading panel starts hidden.
        Do("offline", "call GamePlayController On_Restart_Button", "wait 1.9");
        Assert.True(Showing("Loading"));
        Do("wait 0.1");
        Assert.False(Showing("Loading"));
        Assert.Contains("scene GamePlay loaded", Said());
        // The 0.1 s wait lets the new scene's Awake and Start run before the menu is opened from
        // the pause screen. The host builds nothing for MainMenu.
        Do("online", "wait 0.1", "call GamePlayController On_Puase_Button", "call GamePlayController On_Main_Menu_Button", "wait 2");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Showing("GamePlayController"));
        Assert.Contains("ad loaded", Said());
    }

    [Fact]
    public void OfflineRestartLoadsNoAdAndLogsNoScreen()
    {
        // Drops the log from the first start, which holds that scene's analytics line.
        Said();
        Do("offline", "call GamePlayController On_Restart_Button", "wait 2.1");
        string said = Said();
        Assert.DoesNotContain("ad loaded", said);
        Assert.DoesNotContain("analytics", said);
    }

    [Fact]
    public void RateUsOpensTheStoreAndIsKept()
    {
        Do("call GamePlayController On_RateUS_Button");
        Assert.Contains("URL opened: https://play.google.com/store/apps/details?id=com.example.parkgame", Said());
        Assert.Equal(1, PlayerPrefs.GetInt("HasRated"));
        Skip();
        Do("hit Rock");
        // Play count 0 would show Rate_Us (see the theory below), so its absence here comes from
        // HasRated.
        Assert.True(Showing("Game_Over") && !Showing("Rate_Us"));
    }

    [Fact]
    public void FallingAndAHitEndTheGameOncePerScene()
    {
        Skip();
        Do("enter Station", "enter FallDetector");
        Assert.Equal("Be safe in the park, try not to fall again.", Info);
        Assert.True(Showing("Main"));
        // A second ending in the same scene must not count, so PlayCount stays at 1. After the
        // restart, the new scene counts a hit again.
        Do("hit Rock");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
        // The 2 s wait lets the restart load, and the 0.1 s wait lets the new scene start.
        Do("call GamePlayController On_Restart_Button", "wait 2", "wait 0.1");
        Skip();
        Do("hit Rock");
        Assert.Equal("You were hit by Rock. Try to play safe.", Info);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayCount"));
    }

    [Theory]
    [InlineData(0, "Rate_Us")]
    [InlineData(1, "Game_Over")]
    [InlineData(3, "Rate_Us")]
    [InlineData(6, "Rate_Us")]
    [InlineData(9, "Game_Over")]
    [InlineData(10, "Rate_Us")]
    public void TheRatingPromptComesOnPlays1_4_7AndFrom11(int playsBefore, string panel)
    {
        PlayerPrefs.SetInt("PlayCount", playsBefore);
        Skip();
        Do("hit Rock");
        Assert.True(Showing(panel));
        Assert.False(Showing(panel == "Rate_Us" ? "Game_Over" : "Rate_Us"));
    }

    [Fact]
    public void AWatchedVideoPays20AndOfflineNothing()
    {
        Skip();
        // Track3 is locked on a first launch. The video text changes only once the player has
        // entered Track3 again.
        Do("enter Track3", "leave Track3", "enter 80");
        Assert.Equal("WATCH Video to get more Cash.", VideoText);
        Do("enter Track3");
        Assert.Equal("WATCH Video to double the level reward.", VideoText);
        Do("call GamePlayController Watch_Video");
        // The ad stub always answers Finished, so the first-launch 40 plus the reward 20 gives 60.
        // Offline, the second call leaves the saved 60 unchanged.
        Assert.Equal("60", Cash);
        Assert.Equal("Comgratulations. :) Your level cash is doubled from 20 to 40.", Info);
        Do("offline", "call GamePlayController Watch_Video");
        Assert.Equal(60, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TheCameraYawFollowsTheSlider()
    {
        Ride();
        Do("slider 30");
        // The slider value is read as a yaw in degrees: the forward x is sin 30° = 0.5 and then
        // sin 90° = 1, to 3 decimals.
        Assert.Equal(0.5f, (Camera.main.transform.localRotation * new Vector3(0, 0, 1)).x, 3);
        Do("slider 90");
        Assert.Equal(1f, (Camera.main.transform.localRotation * new Vector3(0, 0, 1)).x, 3);
    }

    [Fact]
    public void FirstLaunchGives40AndTheStartingUnlocksOnlyOnce()
    {
        Assert.Equal("40", Cash);
        foreach (string key in new[] { "YellowTube", "Track1", "Track2", "Track4" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal(0, PlayerPrefs.GetInt("Track3"));
        PlayerPrefs.SetInt("Track2", 0);
        // The first-launch unlocks must not run again on a second start, so the cleared Track2
        // stays at 0.
        Program.Start();
        Assert.Equal(0, PlayerPrefs.GetInt("Track2"));
    }

    [Fact]
    public void TheElevatorTakesThePlayerUpAndGoesBackDown()
    {
        Skip();
        Do("enter Station");
        Assert.Contains("Station plays Door_Open", Said());
        Do("enter Elevator_System");
        Assert.True(!Showing("Model") && Showing("Fade_In"));
        Assert.Equal("Elevator_System", CameraOn);
        // FallDetector is entered during the climb and must not end the game. 19.2 s rounds to
        // 1229 frames and 0.05 s to 3 more, so the player is placed between 19.203 s and 19.25 s.
        Do("enter FallDetector", "wait 19.2");
        Assert.False(Showing("Main"));
        Assert.Equal(new Vector3(0, 0, 0), Find("Player").transform.position);
        Do("wait 0.05");
        Transform player = Find("Player").transform;
        Assert.Equal(Find("PlayerPosition").transform.position, player.position);
        Assert.Equal(Toward(player, Find("PlayerLook").transform), Forward(player));
        Assert.True(Showing("Model") && !Showing("Fade_In"));
        Assert.Equal("Player", CameraOn);
        Assert.True(Find("Elevator_System").transform.position.y > 29);
        // Entering UpperEnd twice must do no harm, and after 3 s the elevator is back below y 29
        // with both colliders on again.
        Do("enter UpperEnd", "enter UpperEnd", "wait 3");
        Assert.Contains("Station plays Door_Close", Said());
        Assert.Equal("Select your favorite ride.", Info);
        Assert.True(Find("Elevator_System").transform.position.y < 29);
        Assert.True(Find("Station").GetComponent<Collider>().enabled && Find("FallDetector").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ALockedTubeIsBoughtWithEnoughCashThenSelected()
    {
        Skip();
        Do("enter 80", "call Player On_Buy_Button");
        Assert.Equal("You don't have enough cash.", Info);
        Assert.Equal(0, PlayerPrefs.GetInt("RedTube"));
        // Cash is changed in the prefs, and leaving and entering again makes the spot read it, so
        // the buy leaves 100 - 80 = 20.
        PlayerPrefs.SetInt("Cash", 100);
        Do("leave 80", "enter 80");
        Assert.True(Showing("Buy") && !Showing("Select"));
        Assert.Equal("Unlock this for 80", Info);
        Do("call Player On_Buy_Button");
        Assert.Equal(1, PlayerPrefs.GetInt("RedTube"));
        Assert.Equal("20", Cash);
        Do("call Player Select_Tube");
        Assert.True(Showing("Tube_Image") && Showing("Loading"));
        Do("wait 3");
        Assert.False(Showing("Loading"));
        // Once a tube is taken, the YellowTube spot offers neither Select nor Buy.
        Do("enter 0", "leave 0");
        Assert.False(Showing("Select") || Showing("Buy"));
    }

    [Fact]
    public void ALockedSlideIsUnlockedFor100AndAnOpenOneWantsATube()
    {
        Skip();
        Do("enter Track3");
        Assert.Equal("Unlock this Slide for 100.", Info);
        Do("leave Track3");
        Assert.False(Showing("Unlock"));
        Do("enter Track3", "call Player On_UnlockSlide_Btn");
        Assert.Equal(0, PlayerPrefs.GetInt("Track3"));
        PlayerPrefs.SetInt("Cash", 150);
        // The unlock costs 100, so 40 is not enough, and 150 leaves 50.
        Do("enter Track3", "call Player On_UnlockSlide_Btn");
        Assert.Equal(1, PlayerPrefs.GetInt("Track3"));
        Assert.Equal("50", Cash);
        Do("enter Track3");
        Assert.Equal("Select a sliding tube to slide.", Info);
    }

    [Theory]
    [InlineData("0", "YellowTube", "Tube", "Yellow")]
    [InlineData("120", "YellowTube2", "DoubleTube", "Yellow2")]
    public void ARideTakesTheTubeAndReturningPays20(string tube, string tag, string mesh, string material)
    {
        PlayerPrefs.SetInt(tag, 1);
        Ride(tube);
        Assert.Equal(material, Find(mesh).GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Cart", CameraOn);
        // Find gets Track1's cart, the one that is showing, since Track3's cart stays hidden.
        Transform cart = Find("Cart").transform;
        cart.position = new Vector3(0, 0, 0);
        Do("call Player Return_Tube", "wait 4");
        // The first-launch 40 plus 20 for the returned tube gives 60.
        Assert.Equal("60", Cash);
        Assert.False(Showing("Cart"));
        Assert.Equal(Find("Track1").transform.Find("CartStart").position, cart.position);
    }

    [Fact]
    public void ThePoolPointsToTheExitUntilThePlayerLeaves()
    {
        Ride();
        // 0.02 s rounds to 1 frame, which is enough for the arrow to turn toward the exit.
        Do("enter Water", "wait 0.02");
        Transform arrow = Find("Arrow").transform;
        Assert.Equal(Toward(arrow, Find("exit").transform), Forward(arrow));
        Assert.Null(Find("AutoCam").transform.parent);
        Assert.Equal("Player", CameraOn);
        Do("wait 4");
        Assert.Equal("Follow the arrow to exit pool.", Info);
        Said();
        Do("enter exit", "wait 0.02");
        Assert.Contains("sound SwimingSound stops", Said());
        Assert.NotEqual(Toward(arrow, Find("exit").transform), Forward(arrow));
    }

    [Theory]
    [InlineData(5, 9, 2, 3)]
    [InlineData(2, 9, 5, 1)]
    [InlineData(9, 2, 5, 2)]
    [InlineData(9, 5, 2, 3)]
    [InlineData(5, 5, 2, 3)]
    public void TheArrowFacesTheNearestGuide(float d1, float d2, float d3, int nearest)
    {
        Skip();
        Transform arrow = Find("Arrow").transform;
        // The guides lie along +x, +z and -x at the given distances. For example, 2, 9, 5 picks
        // Guide1, and 5, 5, 2 picks Guide3 even though the other two are tied.
        Find("Guide1").transform.position = arrow.position + new Vector3(d1, 0, 0);
        Find("Guide2").transform.position = arrow.position + new Vector3(0, 0, d2);
        Find("Guide3").transform.position = arrow.position + new Vector3(-d3, 0, 0);
        Do("wait 0.02");
        Assert.Equal(Toward(arrow, Find("Guide" + nearest).transform), Forward(arrow));
    }

    [Fact]
    public void SoundsFollowTheRide()
    {
        Ride();
        AudioSource audio = Find("SoundManager").GetComponent<AudioSource>();
        string said = Said();
        Assert.Contains("sound ButtonClick once", said);
        Assert.Contains("sound ElevatorSound once", said);
        Assert.Contains("sound SlideSound plays", said);
        Assert.True(audio.loop && Showing("Wind"));
        Do("enter Water");
        // The three sounds must come in this order. The \r is removed so that Windows line ends
        // match too.
        Assert.Contains("sound SlideSound stops\nsound SplashSound once\nsound SwimingSound plays", Said().Replace("\r", ""));
        Assert.True(audio.loop && audio.clip.name == "SwimingSound");
        Do("call Player Return_Tube", "enter exit");
        Assert.False(audio.loop || Showing("Wind"));
    }

    [Fact]
    public void TestScriptFadesTheFirstImageIn()
    {
        // One second into the fade, the first image's alpha is between 0.3 and 0.5; by three
        // seconds it has reached 1.
        Do("wait 1");
        Assert.InRange(Find("Fade1").GetComponent<Image>().color.a, 0.3f, 0.5f);
        Do("wait 2");
        Assert.True(Find("Fade1").GetComponent<Image>().color.a >= 1);
    }
}
