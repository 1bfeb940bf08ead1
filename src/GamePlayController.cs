/*
 * Runs one gameplay scene. It opens with the car animation, then hands control to the player, and
 * manages pause, restart, menu and rate-us panels. Start points the AutoCam at the car and
 * schedules Enable_Character after 12 seconds. Skip_Car_Animation can call it sooner, and a flag
 * makes sure it only acts once. Game_Over counts plays in PlayerPrefs and uses that count, along
 * with the rated flag, to choose between the rate-us panel and the game-over panel. Restart and
 * menu buttons set Scene_Name before starting the Load_Scene coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;

public class GamePlayController : MonoBehaviour
{
    public Slider slider;
    private string Game_Over_String;
    public GameObject player_controls;
    private GameObject Main_Cam_Object;
    public Transform player_car, player_slide;
    private Camera cam;
    [SerializeField]
    Button SkipAnim;
    GameObject car;
    [SerializeField]
    GameObject Player;
    string Camera_Target, Scene_Name;
    bool player_enabled = false;

    // Panel References    
    [SerializeField]
    GameObject Game_Over_Panel, Level_Complete_Panel, Game_Pause_Panel, canvas, Main_Panel, Watch_Vdeo_Panel, Rate_Us_Panel;
    public GameObject fade_in_panel;
    bool gameover = false;
    public bool double_level_reward;
    public GameObject Loading_Panel;


    /// <summary>
    /// Stored in PlayerPrefs, so it persists across sessions; it reads 0 until the rate button sets
    /// it to 1.
    /// </summary>
    int Has_Rated
    {
        get
        {
            return PlayerPrefs.GetInt("HasRated", 0);
        }
        set
        {
            PlayerPrefs.SetInt("HasRated", value);
        }
    }

    /// <summary>
    /// Persisted play counter, raised once per game over and used to time the rate-us prompt.
    /// </summary>
    int Play_Count
    {
        get
        {
            return PlayerPrefs.GetInt("PlayCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayCount", value);
        }
    }

    // Use this for initialization
    void Start()
    {
        Player.GetComponent<PlayerManager>().Show_Info_Anim("Welcome to the Water Park.");

        Player.SetActive(false);
        player_controls.SetActive(false);
        // An AutoCam must exist in the scene; the camera is retargeted through it at each phase.
        Main_Cam_Object = FindObjectOfType<AutoCam>().gameObject;

        cam = Camera.main;

        Camera_Target = "CamTarget";       
        Play_Car_Animation();
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);
        }



    }
    public void camSlider()
    {
        // The slider value is read as degrees of rotation around the vertical axis.
        cam.transform.localRotation = Quaternion.AngleAxis(slider.value, Vector3.up);
    }
    void Play_Car_Animation()
    {
        Main_Cam_Object.GetComponent<AutoCam>().SetTarget(player_car);
        // The scene needs an object named "Cars" with an Animation that holds a "Car" clip.
        car = GameObject.Find("Cars");
        car.GetComponent<Animation>().Play("Car");
        Invoke("Enable_Character", 12f);

    }

    void Enable_Character()
    {
        // Both the 12-second Invoke and the skip button reach this method. Whichever comes first
        // enables the player, and the later call does nothing.
        if (!player_enabled)
        {
            player_enabled = true;
            Player.GetComponent<PlayerManager>().Show_Info_Anim("Follow the arrow to reach the Slides.");

            SkipAnim.gameObject.SetActive(false);
            Player.SetActive(true);
            player_controls.SetActive(true);
            // The player must have a child named "CamTarget" for the camera to follow.
            Main_Cam_Object.GetComponent<AutoCam>().SetTarget(Player.transform.Find(Camera_Target));
        }
    }

    public void Skip_Car_Animation()
    {
        SoundManager.Instance.ButtonClickSound();
        // The scheduled Invoke still fires later, but the player_enabled guard turns it into a
        // no-op.
        car.GetComponent<Animation>().Stop("Car");
        Enable_Character();
    }
        

    public void On_Puase_Button()
    {
        SoundManager.Instance.ButtonClickSound();
        Time.timeScale = 0;
        if (canvas.GetComponent<Animation>().IsPlaying("info_anim"))
        {
            canvas.GetComponent<Animation>().Stop("info_anim");
        }
        Main_Panel.SetActive(true);
        Game_Pause_Panel.SetActive(true);
    }

    public void On_Resume_Button()
    {
        SoundManager.Instance.ButtonClickSound();
        Time.timeScale = 1;
        Game_Pause_Panel.SetActive(false);
        Main_Panel.SetActive(false);
    }

    public void On_RateUS_Button()
    {
        Has_Rated = 1;
       Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.parkgame");
    }

    public void On_Restart_Button()
    {
        SoundManager.Instance.ButtonClickSound();
        Loading_Panel.SetActive(true);
        canvas.GetComponent<Animation>().Play("loading_fill");
        Scene_Name = "GamePlay";
        StartCoroutine("Load_Scene");

    }

    public void On_Main_Menu_Button()
    {
        SoundManager.Instance.ButtonClickSound();
        Loading_Panel.SetActive(true);
        canvas.GetComponent<Animation>().Play("loading_fill");
        Scene_Name = "MainMenu";
        StartCoroutine("Load_Scene");
    }

    IEnumerator Load_Scene()
    {
        // WaitForSeconds runs on scaled time, so a scene left paused at timeScale 0 would never
        // get past the wait without this reset.
        Time.timeScale = 1;
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(Scene_Name);
        // LoadScene takes effect on a later frame, so this check still runs. An ad is requested
        // only when the network is reachable and "isAdsoff" is unset or 0.
        if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            AdsHandler.Instance.LoadAd();
        }
        StopCoroutine("Load_Scene");
    }

    public void Show_Vdeo_Panel()
    {
        if (double_level_reward)
        {
            // The message goes into the Text on the panel's first child.
            Watch_Vdeo_Panel.transform.GetChild(0).gameObject.GetComponent<Text>().text = "WATCH Video to double the level reward.";
        }
        else
        {
            Watch_Vdeo_Panel.transform.GetChild(0).gameObject.GetComponent<Text>().text = "WATCH Video to get more Cash.";
        }
        Watch_Vdeo_Panel.SetActive(true);
    }

    public void Game_Over(string hit_by)
    {
        // Only the first call in a scene does anything, so repeated hits or falls cannot stack
        // panels or counts.
        if (!gameover)
        {
            Main_Panel.SetActive(true);
            Play_Count += 1;
            gameover = true;
            canvas.GetComponent<Animation>().Play("fade_in");
            // Any other value of hit_by is shown as the name of whatever hit the player.
            if (hit_by == "FallDetector")
            {
                Player.GetComponent<PlayerManager>().Show_Info_Anim("Be safe in the park, try not to fall again.");
            }
            else
            {
                Player.GetComponent<PlayerManager>().Show_Info_Anim("You were hit by " + hit_by + ". Try to play safe.");
            }
            // The counter has already been raised, so a first game over sees 1. Unrated players
            // get the prompt on plays 1, 4, 7 and every play from 11 on; plays such as 2, 3, 5 or
            // 10 go straight to the game-over panel.
            if (Play_Count == 1 || Play_Count == 4 || Play_Count == 7 || Play_Count >= 11)
            {
                if (Has_Rated == 0)
                {
                    Rate_Us_Panel.SetActive(true);
                }
                else
                {
                    Game_Over_Panel.SetActive(true);
                }
            }
            else
            {
                Game_Over_Panel.SetActive(true);
            }

        }

    }


    public void Watch_Video()
    {
        SoundManager.Instance.ButtonClickSound();
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Only attempted when a network is reachable; otherwise the button does nothing beyond
            // its click sound.
            UnityAdsHelper.ShowAd("rewardedVideo");
        }
    }
    public void video_watched()
    {
        Player.GetComponent<PlayerManager>().Set_Cash_Text();
        string message;
        if (double_level_reward)
        {
            message = "Comgratulations. :) Your level cash is doubled from 20 to 40.";
        }
        else
        {
            message = "Comgratulations. :) You are rewarded with 20.";
        }
        // Cleared after the message is chosen, so the doubled-reward wording applies to only one
        // video.
        double_level_reward = false;
        Player.GetComponent<PlayerManager>().Show_Info_Anim(message);
    }

}
