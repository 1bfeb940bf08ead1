/*
 * Drives the player through a water park: trigger zones the player walks into decide what happens
 * next, and UI buttons call the public handlers. Entering a station starts a timed elevator ride
 * built from chained Invoke calls. At the top, tube stands let the player buy or pick a tube, and
 * slide tracks let them unlock a slide or ride it. Cash and all unlock flags live in PlayerPrefs,
 * so purchases persist between sessions. Fields such as Current_Tube_Tag, Current_Track and
 * Station are filled on trigger entry and read later by the button handlers, so each handler
 * relies on its matching trigger having been entered first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;
using UnityStandardAssets.Cameras;



public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Set when the player enters the elevator or reaches the upper end; the elevator callbacks
    /// read it later.
    /// </summary>
    GameObject Station;
    GameObject UpperEnd;
    /// <summary>
    /// The fall detector of the station entered last; its collider is off during the elevator ride
    /// and back on at the top.
    /// </summary>
    GameObject fall;
    GameObject elevator_trigger;


    /// <summary>
    /// Each get and set goes straight to PlayerPrefs under "Cash", which starts at 40 when nothing
    /// is stored; `Player_Cash -= 30` with 40 stored reads 40 and writes 10.
    /// </summary>
    public int Player_Cash
    {
        get { return PlayerPrefs.GetInt("Cash",40); }

        set { PlayerPrefs.SetInt("Cash", value); }
    }

    [SerializeField]
    Button Slide_Button;
    /// <summary>
    /// The slide track trigger entered last; On_Slide_Button takes its first child as the rideable
    /// slide.
    /// </summary>
    GameObject Current_Track;
    [SerializeField]
    GameObject Game_Play_Controller;
    [SerializeField]
    GameObject Camera;
    [SerializeField]
    GameObject Water_Splash;
    GameObject Slide;
    public bool Has_Tube;
    [SerializeField]
    GameObject Arrow;
    [SerializeField]
    Slider Cam_Slider;
    public GameObject Watch_Video_Panel;
    // Canvas
    [SerializeField]
    Canvas canvas;
    public Image Info_Image;
    public Image Tube_Image;
    [SerializeField]
    Text Info_Text;
    [SerializeField]
    Text Cash_Text;
    [SerializeField]
    Button Buy_Button;
    [SerializeField]
    Button Slelect_SLide_Btn;
    [SerializeField]
    Button Unlock_Slide_Btn;


    [SerializeField]
    Material R1;
    [SerializeField]
    Material Y1;
    [SerializeField]
    Material B1;
    [SerializeField]
    Material R2;
    [SerializeField]
    Material Y2;
    [SerializeField]
    Material B2;
    /// <summary>
    /// Material of the tube stand entered last, kept even when that tube is locked so On_Buy_Button
    /// can adopt it after a purchase.
    /// </summary>
    [SerializeField]
    Material tempMat;
    /// <summary>
    /// Material of the chosen tube, set on entering an unlocked stand or after buying.
    /// </summary>
    Material Current_Mat;

    /// <summary>
    /// A stand's name doubles as its price and goes through int.Parse, so every tube stand needs an
    /// integer name; its tag is the PlayerPrefs unlock key.
    /// </summary>
    string Current_Tube_Name;
    string Current_Tube_Tag;
    string Current_Slide;
    /// <summary>
    /// Copied from the Current_ pair by Select_Tube or On_Buy_Button; On_Slide_Button reads these,
    /// so walking past other stands after choosing does not change the ride.
    /// </summary>
    string Selected_Tube_tag;
    string Selected_Tube_name;
    float dist;
    int Current_Price;

    void Start()
    {



        // First launch (the flag reads 0 when missing): unlock the yellow tube and Track1, Track2
        // and Track4; later launches skip this so stored purchases stay as they are.
        if(PlayerPrefs.GetInt("FirstTime",0)==0)
        {
            PlayerPrefs.SetInt("FirstTime",1);
            PlayerPrefs.SetInt("YellowTube", 1);
            PlayerPrefs.SetInt("Track1", 1);
            PlayerPrefs.SetInt("Track2", 1);
            PlayerPrefs.SetInt("Track4", 1);
        }

        //unlocking first tube
        PlayerPrefs.SetInt("YellowTube", 1);
        Set_Cash_Text();
        // Every session starts without a tube, so one must be selected before any slide button
        // appears.
        Has_Tube = false;


    }


    /// <summary>
    /// Branches test names first, then tags, in a fixed order, so an object matching an earlier
    /// test never reaches a later one; the empty SwimRing branch still stops all later checks for
    /// that tag.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.name == "Station") //if reach going to station
        {
            SoundManager.Instance.Play_Elevator_Sound();
            other.gameObject.GetComponent<Animation>().Play("Door_Open");
            // fall is only set here, so the player must pass the station trigger before the
            // elevator branch, which switches its collider off.
            fall = other.gameObject.transform.Find("FallDetector").gameObject;
            Show_Info_Anim("Enter in elevator to go up.");

        }
        else if (other.name == "Elevator_System") // entering in elevator in station
        {
            Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(true);
            Arrow.SetActive(false);

            elevator_trigger = other.gameObject;

            // camera target 
            FindObjectOfType<AutoCam>().SetTarget(elevator_trigger.transform.Find("CamTarget"));

            // Hides the player's third child for the ride; Elevator_Up_Enable_Player shows it
            // again.
            transform.GetChild(2).gameObject.SetActive(false);
            Station = other.gameObject.transform.parent.gameObject;
            // Switching off the elevator, station and fall-detector colliders keeps the ride
            // through them from firing their triggers again; the UpperEnd branch turns all three
            // back on.
            elevator_trigger.GetComponent<BoxCollider>().enabled = false;
            Station.GetComponent<BoxCollider>().enabled = false;
            fall.GetComponent<BoxCollider>().enabled = false;
            Show_Info_Anim("Going up...");
            // Elevator chain: 2.25 s to Elevator_Move_Up, 15 s to ElevatorUp_Open_Doors, then 2 s
            // to Elevator_Up_Enable_Player, so the player is placed at the top 19.25 s after
            // entering.
            Invoke("Elevator_Move_Up", 2.25f);

        }
        else if (other.name == "UpperEnd")  // on top after elevator up 
        {
            Station = other.gameObject.transform.parent.gameObject;
            SoundManager.Instance.Play_Elevator_Sound();
            Station.GetComponent<Animation>().Play("Door_Close");
            // UpperEnd's own collider stays off until On_Slide_Button turns it on, so this branch
            // fires once per climb.
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            Station.GetComponent<BoxCollider>().enabled = true;
            fall.GetComponent<BoxCollider>().enabled = true;
            elevator_trigger.GetComponent<BoxCollider>().enabled = true;
            UpperEnd = other.gameObject;
            Show_Info_Anim("Select your favorite ride.");

            // Sends the elevator back down 2 s after arrival.
            Invoke("DoorsClose_Go_Down", 2f);
        }
        else if (other.gameObject.tag == "Dead") // in lava 
        {
            Game_Play_Controller.GetComponent<GamePlayController>().Game_Over(other.name);

        }
        else if (other.gameObject.tag == "SlideTrack") // On slide track
        {
            SoundManager.Instance.Play_Elevator_Sound();


            // chek locked state of slider 
            //  0 = locked 
            //  1 = unlocked
            if (PlayerPrefs.GetInt(other.name, 0)==1)
            {
                if (Has_Tube)
                {
                    Current_Track = other.gameObject;
                    Show_Info_Anim("Press the Button to Slide.");
                    Slide_Button.gameObject.SetActive(true);
                }
                else
                    Show_Info_Anim("Select a sliding tube to slide.");


            }
            else
            {
              
                // Current_Slide keeps the track name so On_UnlockSlide_Btn can write its flag;
                // double_level_reward is cleared again in OnTriggerExit.
                Current_Track = other.gameObject;
                Current_Slide = other.name;
                Show_Info_Anim("Unlock this Slide for 100.");
                Unlock_Slide_Btn.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().double_level_reward = true;
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
            }
        }
        else if (other.tag == "SwimRing") // in beginning of pool 
        {
        }


        else if (other.tag == "Water")
        {
            // Landing in the pool shows the arrow, returns the controls and resets the camera
            // slider to 0 before camSlider applies it.
            Arrow.SetActive(true);
            Arrow.GetComponent<Arrow>().In_Pool=true;

            SoundManager.Instance.Play_Swim_Sound();
            Game_Play_Controller.GetComponent<GamePlayController>().player_controls.SetActive(true);
            Game_Play_Controller.GetComponent<GamePlayController>().slider.value= 0;
            Game_Play_Controller.GetComponent<GamePlayController>().camSlider();
            // Call_Water_Exit shows the exit hint 4 s after landing.
            Invoke("Call_Water_Exit", 4f);
            gameObject.isStatic = false;
            // On_Slide_Button parented the camera to the slide; detaching it leaves the camera in
            // the world instead of riding with the hidden slide.
            Camera.transform.SetParent(null);
            FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget"));//change target of camera to high defined point in player    

        }
        else if (other.tag == "RedTube")
        {
            SoundManager.Instance.Play_Elevator_Sound();

            // Each tube branch runs the same steps with its own material (R1, R2, Y1, Y2, B1 or
            // B2): the tag is the lock key, an unlocked tube offers SELECT and a locked one offers
            // Buy.
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = R1;

            if (Check_Lock_State(other.tag))
            {
                Current_Mat = R1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);
            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                Show_Info_Anim("Unlock this for " + other.name);
                // A locked stand named "80" shows "Unlock this for 80" and is priced at 80; a
                // non-numeric name makes int.Parse throw.
                Current_Price =int.Parse(other.name);
            }
        }
        else if (other.tag == "RedTube2")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = R2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = R2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();

                Show_Info_Anim("Unlock this for " + other.name);
                Current_Price = int.Parse(other.name);
            }
        }
        else if (other.tag == "YellowTube")
        {
            SoundManager.Instance.Play_Elevator_Sound();

            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = Y1;

            if (Check_Lock_State(other.tag))
            {
                Current_Mat = Y1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                Show_Info_Anim("Unlock this for " + other.name);
                Current_Price = int.Parse(other.name);
            }

        }
        else if (other.tag == "YellowTube2")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;

            tempMat = Y2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = Y2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();

                Show_Info_Anim("Unlock this for " + other.name);
                Current_Price = int.Parse(other.name);
            }
        }
        else if (other.tag == "BlueTube")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = B1;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = B1;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
                Show_Info_Anim("Unlock this for " + other.name);
                Current_Price = int.Parse(other.name);
            }
        }
        else if (other.tag == "BlueTube2")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            Current_Tube_Tag = other.tag;
            Current_Tube_Name = other.name;
            tempMat = B2;
            if (Check_Lock_State(other.tag))
            {
                Current_Mat = B2;
                Show_Info_Anim("Press SELECT button to choose this.");
                Slelect_SLide_Btn.gameObject.SetActive(true);

            }
            else
            {
                Buy_Button.gameObject.SetActive(true);
                Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();

                Show_Info_Anim("Unlock this for " + other.name);
                Current_Price = int.Parse(other.name);
            }
        
        }
        else if (other.name == "exit")
        {
            // Tells the arrow the player has left the pool and stops the looping swim sound.
            SoundManager.Instance.ButtonClickSound();
            Arrow.GetComponent<Arrow>().In_Pool = false;
            SoundManager.Instance.Turn_Off();

        }


    }
    /// <summary>
    /// Hides the buttons the matching enter branch showed, so each button can only be pressed while
    /// the player stands inside its zone.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Station")
        {
            SoundManager.Instance.Play_Elevator_Sound();
            // Only the lower doors close here; the doors at the top close in the UpperEnd branch.
            other.gameObject.GetComponent<Animation>().Play("Door_Close");
            
        }
        else if (other.gameObject.tag == "SlideTrack")
        {

            Slide_Button.gameObject.SetActive(false);
            Unlock_Slide_Btn.gameObject.SetActive(false);
            // Leaving a track cancels the double reward offered on entering a locked one.
            Game_Play_Controller.GetComponent<GamePlayController>().double_level_reward = false;

        }
        else if (other.tag == "RedTube")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.tag == "RedTube2")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);

        }
        else if (other.tag == "YellowTube")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);
        }
        else if (other.tag == "YellowTube2")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);
        }
        else if (other.tag == "BlueTube")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);
        }
        else if (other.tag == "BlueTube2")
        {
            Slelect_SLide_Btn.gameObject.SetActive(false);
            Buy_Button.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Starts the elevator and schedules the top doors; the player's position is not touched until
    /// Elevator_Up_Enable_Player.
    /// </summary>
    void Elevator_Move_Up()
    {
        Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Up();
        gameObject.GetComponent<Animator>().SetBool("OnGround", true);

        Invoke("ElevatorUp_Open_Doors", 15f);
    }
    void ElevatorUp_Open_Doors()
    {
        gameObject.GetComponent<Animator>().SetBool("OnGround", true);

        SoundManager.Instance.Play_Elevator_Sound();
        Station.GetComponent<Animation>().Play("Door_Open");

        Invoke("Elevator_Up_Enable_Player", 2f);
    }
    void Elevator_Up_Enable_Player()
    {

        // Moves the player onto the station's PlayerPosition marker facing PlayerLook, then gives
        // the camera back to the player and removes the fade panel shown on entering.
        transform.position = Station.transform.Find("PlayerPosition").position;
        transform.LookAt(Station.transform.Find("PlayerLook"));


        FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget"));

        transform.GetChild(2).gameObject.SetActive(true);
        Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(false);

    }
    void DoorsClose_Go_Down()
    {
        Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Down();
    }

    /// <summary>
    /// The slide button is shown only while Has_Tube is true and an unlocked track was entered, so
    /// Current_Track and the Selected_ fields are set by then.
    /// </summary>
    public void On_Slide_Button()
    {
        Slide = Current_Track.transform.GetChild(0).gameObject;
        SoundManager.Instance.ButtonClickSound();

        SoundManager.Instance.PlaySlideSound();
        // Tags containing "2" use the slide's second tube model (child 1), others the first (child
        // 0); the material is picked by name, so a "BlueTube2" named "130" puts B2 on child 1, and
        // an unlisted name keeps the model's current material.
        if (Selected_Tube_tag.Contains("2"))
        {
            if (Selected_Tube_name == "120")
                Slide.transform.GetChild(1).GetComponent<MeshRenderer>().material = Y2;
            else if (Selected_Tube_name == "150")
                Slide.transform.GetChild(1).GetComponent<MeshRenderer>().material = R2;
            else if(Selected_Tube_name == "130")
                Slide.transform.GetChild(1).GetComponent<MeshRenderer>().material = B2;

            Slide.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            if (Selected_Tube_name == "0")
                Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = Y1;
            else if (Selected_Tube_name == "80")
                Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = R1;
            else if (Selected_Tube_name == "100")
                Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = B1;

            Slide.transform.GetChild(0).gameObject.SetActive(true);
        }
        
        Show_Info_Anim("Enjoy the slide.");

        // A cart without a track gets the Track on the second child of the slide's parent before
        // the slide is shown.
        if (!Slide.GetComponent<TrackCart>().CurrentTrack)
        {
            Slide.GetComponent<TrackCart>().CurrentTrack = Slide.transform.parent.GetChild(1).gameObject.GetComponent<Track>();
        }
        Slide.SetActive(true);


        FindObjectOfType<AutoCam>().SetTarget(Slide.transform.Find("CamTarget"));//change target of camera to high defined point in player
        // Parenting the camera to the slide carries it along the ride; the Water branch detaches
        // it.
        Camera.transform.SetParent(Slide.transform);
        Slide_Button.gameObject.SetActive(false);
        // Re-arms UpperEnd so the next climb fires its branch again.
        UpperEnd.GetComponent<BoxCollider>().enabled = true;
        Cam_Slider.gameObject.SetActive(true);
        SoundManager.Instance.Play_Wind_Sound(true);


        // Analytics go out only when some network is reachable; the same check guards the other
        // LogScreen calls.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GoogleAnalyticsV4.instance.LogScreen(Selected_Tube_tag + " used to slide on " + Slide.transform.parent.name);
        }

    }
    /// <summary>
    /// Spawns a splash at the player's position every second for as long as the coroutine runs; it
    /// never ends on its own.
    /// </summary>
    IEnumerator Water_Splashes()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            Instantiate(Water_Splash, transform.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Same game over as the trigger "Dead" branch, for solid colliders.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "Dead")
        {


            Game_Play_Controller.GetComponent<GamePlayController>().Game_Over(col.gameObject.name);

        }
    }

    /// <summary>
    /// A key never written reads 0, so any tube without a stored flag counts as locked.
    /// </summary>
    bool Check_Lock_State(string key)
    {
        // chek locked state of slider 
        //  0 = locked 
        //  1 = unlocked

        if (PlayerPrefs.GetInt(key) == 1)
        {
            return true;
        }

        return false;

    }
    /// <summary>
    /// Buy is hidden first, so a second press can't charge again before the stand is re-entered;
    /// with 40 cash a stand named "80" only shows the shortage message, while with 100 cash the tag
    /// is set to 1 and 20 remains.
    /// </summary>
    public void On_Buy_Button()
    {
        SoundManager.Instance.ButtonClickSound();

        Buy_Button.gameObject.SetActive(false);

        int price =int.Parse(Current_Tube_Name) ;
        if (Player_Cash >= price)
        {
            
            
            Player_Cash -= price;
            PlayerPrefs.SetInt(Current_Tube_Tag, 1);
            // Buying also selects the tube, but Has_Tube stays false until SELECT is pressed.
            Selected_Tube_tag= Current_Tube_Tag;
            Selected_Tube_name = Current_Tube_Name;
            Show_Info_Anim("Buy successful. Select this tube to Slide.");
            Current_Mat = tempMat;

            Slelect_SLide_Btn.gameObject.SetActive(true);
            Set_Cash_Text();

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
            }


        }
        else
        {

            Show_Info_Anim("You don't have enough cash.");
        }

    }

    public void Set_Cash_Text()
    {
        // Plays the cash animation and shows the currently stored cash.
        canvas.GetComponent<Animation>().Play("cash_anim");
        Cash_Text.text = Player_Cash + "";
    }
    public void Show_Info_Anim(string detail)
    {
        SoundManager.Instance.ButtonClickSound();

        // Stopping a running info animation before Play restarts it, so each new message gets its
        // full animation.
        if (canvas.GetComponent<Animation>().IsPlaying("info_anim"))
        {
            canvas.GetComponent<Animation>().Stop("info_anim");
        }

        canvas.GetComponent<Animation>().Play("info_anim");
        Info_Text.text = detail;

    }
    /// <summary>
    /// Adds 20 cash at once but updates the text 4 s later; Has_Tube is cleared so another tube
    /// must be chosen, and the slide is hidden and moved to the position of the last child of its
    /// track parent for the next ride.
    /// </summary>
    public void Return_Tube()
    {
        Watch_Video_Panel.SetActive(true);
        Player_Cash += 20;
        SoundManager.Instance.Play_Wind_Sound(false);

        Tube_Image.gameObject.SetActive(false);
        Show_Info_Anim("Well done. Cash rewarded 20.");
        Invoke("Set_Cash_Text", 4f);
        Has_Tube = false;
        Tube_Image.gameObject.SetActive(false);
        Slide.transform.GetChild(0).gameObject.SetActive(false);
        Slide.transform.GetChild(1).gameObject.SetActive(false);
        Slide.SetActive(false);
        Cam_Slider.gameObject.SetActive(false);
       int last= Slide.transform.parent.childCount-1;
        Slide.transform.position = Slide.transform.parent.GetChild(last).position;

    }
    /// <summary>
    /// Makes the stand entered last the ride tube, then starts the ad sequence.
    /// </summary>
    public void Select_Tube()
    {
        SoundManager.Instance.ButtonClickSound();
        Selected_Tube_tag= Current_Tube_Tag;
        Selected_Tube_name = Current_Tube_Name;
        Has_Tube = true;
        Slelect_SLide_Btn.gameObject.SetActive(false);
        Tube_Image.gameObject.SetActive(true);
        Show_Info_Anim("Now go to ride.");
        Ad_Call();

    }
    IEnumerator Close_Loading()
    {
        yield return new WaitForSeconds(1f);
        Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(false);

    }


    /// <summary>
    /// Unlocking costs a fixed 100: with 120 cash the track name is stored as 1 and 20 remains; the
    /// slide button appears only if a tube is already chosen.
    /// </summary>
    public void On_UnlockSlide_Btn()
    {

        SoundManager.Instance.ButtonClickSound();
        Unlock_Slide_Btn.gameObject.SetActive(false);
        if (Player_Cash >= 100)
        {
            PlayerPrefs.SetInt(Current_Slide, 1);
            Show_Info_Anim("Slide unlocked successfully.");
            Player_Cash -= 100;
            Set_Cash_Text();
            if(Has_Tube)
                Slide_Button.gameObject.SetActive(true);

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GoogleAnalyticsV4.instance.LogScreen(Current_Slide + " slide track unlocked");
            }

        }
        else
        {
            Show_Info_Anim("You don't have enough cash.");
        }


    }

    /// <summary>
    /// Shows the loading panel; LoadAd waits 2 s, requests an ad only when online and "isAdsoff"
    /// reads 0 (also when never set), and Close_Loading hides the panel 1 s later, about 3 s in
    /// all.
    /// </summary>
    void Ad_Call()
    {
        Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(true);
        canvas.GetComponent<Animation>().Play("loading_fill");

        StartCoroutine(LoadAd());
    }
    IEnumerator LoadAd()
    {
        yield return new WaitForSeconds(2f);
        try
        {

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if(PlayerPrefs.GetInt("isAdsoff")==0)
                AdsHandler.Instance.LoadAd();
            }

            StartCoroutine(Close_Loading());
        }
        catch
        {

            // The catch path also closes the panel, so a throwing ad call never leaves it on
            // screen.
            StartCoroutine(Close_Loading());

        }
    }

    /// <summary>
    /// Invoked 4 s after entering the water.
    /// </summary>
    void Call_Water_Exit()
    {
        Show_Info_Anim("Follow the arrow to exit pool.");

    }
}
