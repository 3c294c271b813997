/*
 * Runs one level. Start reads MadLevel.arguments (A1 to A20) to set the countdown, spawn point and
 * goal text, and play waits on the start canvas until ok() starts the clock. Each frame Update
 * counts down, turns one-shot flags set by other scripts into level score, starts waitsuccess once
 * the level's threshold is reached, or shows the fail window when time runs out. A win marks the
 * level complete in the MadLevel profile and adds to a TotalScore kept in PlayerPrefs. The window
 * buttons then reload, pause, go home or advance through MadLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using MadLevelManager;
public class gameplay : MonoBehaviour
{
    /// <summary>
    /// Set only by MarkLevelCompleted. WaitForAnimation reads it to choose between advancing and
    /// returning to level select.
    /// </summary>
    bool completed;
    public Canvas RateWind;
    public Canvas Startcanvas;
    public Text lvl;
    public Canvas successwind, failwind, pausewind;
    /// <summary>
    /// Score for this level only. Start resets it to 0 and Update raises it from the event flags.
    /// </summary>
    public int levelsore;
    /// <summary>
    /// Copy of the TotalScore PlayerPrefs key, read again every frame in Update.
    /// </summary>
    public int totalscore;
    public Text leveltxt;
    /// <summary>
    /// Seconds left. Start sets it per level and Update counts it down while Stoptime is false.
    /// </summary>
    public float MyTimer;
    public Text Time1;
    public Text totltxt;
    public Text failed_txt;
    /// <summary>
    /// True from Start until ok() and again once a win begins, which freezes the countdown.
    /// </summary>
    bool Stoptime;
    public GameObject joystick;
    /// <summary>
    /// Lamposttrig, civildead and ForcTrig are one-shot signals from other scripts. Update adds 6,
    /// 20 and 1 points for them and clears each one.
    /// </summary>
    public bool Lamposttrig;
    public bool civildead;
    public bool ForcTrig;
    /// <summary>
    /// Not read or written in this class. Civilian1 needs it set before a nearby civilian dies, and
    /// clears it after the death.
    /// </summary>
    public bool Attac_Civilian;
    /// <summary>
    /// True only during the 5 second wait inside waitsuccess.
    /// </summary>
    public bool LevelCompleted1;
    public GameObject cam1, cam2;
    public GameObject Bloodparticle,attackpoint;
    /// <summary>
    /// For level An, Start moves Player_1[0] to Player_pos[n-1], so Player_pos needs at least 20
    /// entries.
    /// </summary>
    public Transform[] Player_1;
    public GameObject[] Player_pos;
    public GameObject[] Current_player;
    public AudioClip sound_touch;
    AudioSource audio;
    AudioClip defaultClip;
    public AudioClip Win_Sound;
    public bool adsOff;
    public bool suucessTrig;
    public static bool AdOnes;
    /// <summary>
    /// Closing the rate window restores normal time and shows the start canvas in its place.
    /// </summary>
    public void NoRate()
    {
        Time.timeScale = 1;
        RateWind.enabled = false;
        Startcanvas.enabled = true;
    }
    /// <summary>
    /// Same as NoRate, but it also plays the click sound and opens the store page.
    /// </summary>
    public void Rate1()
    {
        Play_ButtonClickSound();
        Time.timeScale = 1;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase");
        RateWind.enabled = false;
        Startcanvas.enabled = true;
    }
    void Start()
    { 
        MyAdsManager.Instance.ShowAd(MyAdsTypes.BANNER, "bannergame");
        // Allows the fail interstitial once. Update clears this on the first frame after time runs
        // out.
        firstFail = true;
        Time.timeScale = 1;
        audio = GetComponent<AudioSource>();
        audio.volume = 1;
        defaultClip = audio.clip;
        joystick.SetActive(false);
         levelsore = 0;
        cam1.SetActive(true);
        cam2.SetActive(false);
        Stoptime = true;
        LevelCompleted1 = false;
        // All windows start hidden. Only a matching level branch below shows Startcanvas again, so
        // an argument outside A1 to A20 leaves it hidden.
        successwind = successwind.GetComponent<Canvas>();
        failwind = failwind.GetComponent<Canvas>();
        pausewind = pausewind.GetComponent<Canvas>();
        Startcanvas = Startcanvas.GetComponent<Canvas>();
        RateWind = RateWind.GetComponent<Canvas>();
        Startcanvas.enabled = false;
        successwind.enabled = false;
        failwind.enabled = false;
        pausewind.enabled = false;
        RateWind.enabled = false;
        // Hides the first three character objects, then shows the one at inappurchase.count. That
        // index must be valid here, and Civilian1 uses the same index into its Gorilla array.
        for (var i=0; i<3;i++)
        {
            Current_player[i].SetActive(false);
        }
          Current_player[inappurchase.count].SetActive(true);
        Debug.Log("GetType:"+ Current_player[inappurchase.count].GetType());
        // Each branch sets the countdown, the spawn point and the goal text. The score in that
        // text matches the threshold Update checks for the level. For example, A3 gives 350
        // seconds, Player_pos[2] and a 350 point goal.
        if (MadLevelManager.MadLevel.arguments == "A1")
        {
            MyTimer = 150;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[0].transform.position;
            lvl.text = "摧毁能摧毁的一切，150分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A2")
        {
            MyTimer = 150;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[1].transform.position;
            lvl.text = "摧毁能摧毁的一切，250分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A3")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[2].transform.position;
            lvl.text = "摧毁能摧毁的一切，350分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A4")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[3].transform.position;
            lvl.text = "摧毁能摧毁的一切，450分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A5")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[4].transform.position;
            lvl.text = "摧毁能摧毁的一切，570分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A6")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[5].transform.position;
            lvl.text = "摧毁能摧毁的一切，650分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A7")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[6].transform.position;
            lvl.text = "摧毁能摧毁的一切，750分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A8")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[7].transform.position;
            lvl.text = "摧毁能摧毁的一切，850分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A9")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[8].transform.position;
            lvl.text = "摧毁能摧毁的一切，950分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A10")
        {
            MyTimer = 350;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[9].transform.position;
            lvl.text = "摧毁能摧毁的一切，850分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A11")
        {
            // Countdown lengths are 150 s for A1 and A2, 350 s for A3 to A10, 600 s for A11 and
            // 650 s for A12 to A20.
            MyTimer = 600;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[10].transform.position;
            lvl.text = "摧毁能摧毁的一切，950分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A12")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[11].transform.position;
            lvl.text = "摧毁能摧毁的一切，950分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A13")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[12].transform.position;
            lvl.text = "摧毁能摧毁的一切，950分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A14")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[13].transform.position;
            lvl.text = "摧毁能摧毁的一切，1100分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A15")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[14].transform.position;
            lvl.text = "摧毁能摧毁的一切，1200分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A16")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[15].transform.position;
            lvl.text = "摧毁能摧毁的一切，1250分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A17")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[16].transform.position;
            lvl.text = "摧毁能摧毁的一切，1300分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A18")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[17].transform.position;
            lvl.text = "摧毁能摧毁的一切，1350分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A19")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[18].transform.position;
            lvl.text = "摧毁能摧毁的一切，1400分完成任务";
        }
        if (MadLevelManager.MadLevel.arguments == "A20")
        {
            MyTimer = 650;
            Startcanvas.enabled = true;
            Player_1[0].transform.position = Player_pos[19].transform.position;
            lvl.text = "摧毁能摧毁的一切，1500分完成任务";
        }
    }
    /// <summary>
    /// Start button handler: starts the clock, shows the controls and connects both attack buttons
    /// to AttackClick. Listeners are added on each call and none are removed here.
    /// </summary>
    public void ok()
    {
        Play_ButtonClickSound();
        Stoptime = false;
        Startcanvas.enabled = false;
        joystick.SetActive(true);
        joystick.transform.Find("Canvas/Panel/Attack1").gameObject.GetComponent<Button>().onClick.AddListener(AttackClick);
        joystick.transform.Find("Canvas/Panel/Attack2").gameObject.GetComponent<Button>().onClick.AddListener(AttackClick);
    }
    void Update()
    {        
        // Reading this every frame keeps totalscore current, which waitsuccess relies on when it
        // adds the level score.
        totalscore = PlayerPrefs.GetInt("TotalScore");
        // The countdown runs only while MyTimer is above 1, and the fail branch fires once it
        // drops below 1. From 150 that is about 149 seconds. A value of exactly 1 matches neither
        // branch.
        if (MyTimer > 1 && !Stoptime)
        {
            MyTimer -= Time.deltaTime;
            Time1.text = Mathf.FloorToInt(MyTimer).ToString();
        }
        else if (MyTimer < 1)
        {
            if (firstFail)
            {
                // This branch repeats every frame after time runs out, and firstFail limits the
                // fail ad to the first of those frames.
                MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalmissionfail");
                firstFail = false;
            }
           
            MyTimer = 0;
            joystick.SetActive(false);
            failwind.enabled = true;
            totalscore = PlayerPrefs.GetInt("TotalScore");
            failed_txt.text = totalscore.ToString();
            // Freezing timeScale also stops WaitForSeconds coroutines. Start sets it back to 1, so
            // a restart unfreezes play.
            Time.timeScale = 0;
        }
        if (ForcTrig)
        {
            levelsore = levelsore + 1;
            leveltxt.text = levelsore.ToString();
            ForcTrig = false;
        }
        // Escape pauses only when no success, fail or start window is showing, the same check
        // pausebutton uses.
        if (Input.GetKey(KeyCode.Escape) && !successwind.enabled && !failwind.enabled && !Startcanvas.enabled)
        {
            pausewind.enabled = true;
            joystick.SetActive(false);
            Time.timeScale = 0;
        }
        if (civildead)
        {
            levelsore = levelsore + 20;
            leveltxt.text = levelsore.ToString();
            civildead = false;
        }
        if (Lamposttrig)
        {
            levelsore = levelsore + 6;
            leveltxt.text = levelsore.ToString();
            Lamposttrig = false;
        }
        // Each level An has one score threshold, and successStarted makes sure waitsuccess starts
        // at most once. For example, A5 needs 570: 28 civilians (560) plus 2 lampposts (12) give
        // 572, which triggers it.
        if (MadLevelManager.MadLevel.arguments == "A1" ) 
        {
            if (levelsore >= 150 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A2" )
        {
            if (levelsore >= 250 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A3" )
        {
            if (levelsore >= 350 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A4" )
        {
            if (levelsore >= 450 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A5" )
        {
            if (levelsore >= 570 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
               
        }
        if (MadLevelManager.MadLevel.arguments == "A6" )
        {
            if (levelsore >= 650 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
            
            }
            
        }
        if (MadLevelManager.MadLevel.arguments == "A7")
        {
            if (levelsore >= 750 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
            
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A8")
        {
            if (levelsore >= 850 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
              
            }
               
        }
        if (MadLevelManager.MadLevel.arguments == "A9")
        {
            if (levelsore >= 950 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
              
        }
        if (MadLevelManager.MadLevel.arguments == "A10" )
        {
            if (levelsore >= 850 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
               
        }
        if (MadLevelManager.MadLevel.arguments == "A11" )
        {
            if (levelsore >= 950 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A12" )
        {
            if (levelsore >= 950 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A13" )
        {
            if (levelsore >= 950 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A14" )
        {
            if (levelsore >= 1100 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
              
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A15" )
        {
            if (levelsore >= 1200 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
               
        }
        if (MadLevelManager.MadLevel.arguments == "A16" )
        {
            if (levelsore >= 1250 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A17" )
        {
            if (levelsore >= 1300 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
               
            }
              
        }
        if (MadLevelManager.MadLevel.arguments == "A18" )
        {
            if (levelsore >= 1350 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
              
            }
               
        }
        if (MadLevelManager.MadLevel.arguments == "A19" )
        {
            if (levelsore >= 1400 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
                
        }
        if (MadLevelManager.MadLevel.arguments == "A20" )
        {
            if (levelsore >= 1500 && successStarted == 0)
            {
                StartCoroutine(waitsuccess());
                successStarted = 1;
                
            }
                
        }
      
    }
    /// <summary>
    /// 0 until a win starts. This class never resets it, so one win per scene load.
    /// </summary>
    int successStarted;
    /// <summary>
    /// Setting Stoptime keeps MyTimer from falling, so the fail branch cannot fire during the 5
    /// second wait. The camera switches after 1.5 s through wait_cam. Completion is recorded at
    /// once, but the success window and the save wait 5 seconds.
    /// </summary>
    IEnumerator waitsuccess()
    {
        MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalmissionclear");

        AudioSource.PlayClipAtPoint(Win_Sound, transform.position);
        StartCoroutine(wait_cam());
        joystick.SetActive(false);
        Stoptime = true;
        MarkLevelCompleted();
        LevelCompleted1 = true;
        yield return new WaitForSeconds(5);
        successwind.enabled = true;
        // The new total is the old total plus the level score plus a 250 bonus. For example, 1000
        // + 152 + 250 stores 1402.
        PlayerPrefs.SetInt("TotalScore",totalscore +levelsore+ 250);
        totalscore = PlayerPrefs.GetInt("TotalScore");
        totltxt.text = totalscore.ToString();
        LevelCompleted1 = false;
    }
    IEnumerator wait_cam()
    {
        yield return new WaitForSeconds(1.5f);
        cam1.SetActive(false);
        cam2.SetActive(true);
    }
    /// <summary>
    /// Plays the click, then hands navigation to WaitForAnimation after its delay.
    /// </summary>
    public void nextLevel() {
        SIS.DBManager.isPurchased("no_ads");
        Play_ButtonClickSound();
      StartCoroutine(WaitForAnimation());
 }
    public void HomeButton() {
        Play_ButtonClickSound();
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Reloading the current scene runs Start again, which resets the time scale, level score,
    /// timer and windows.
    /// </summary>
    public void RestartButton()
    {
        SIS.DBManager.isPurchased("no_ads");
        Play_ButtonClickSound();
        Application.LoadLevel(Application.loadedLevel);
    }
    public void RateButton()
    {
        Play_ButtonClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase");
    }
    /// <summary>
    /// Undoes a pause by restoring time, showing the controls and hiding the pause window.
    /// </summary>
    public void ResumeButton()
    {
        Play_ButtonClickSound();
        Time.timeScale = 1;
        joystick.SetActive(true);
        pausewind.enabled = false;
    }
    /// <summary>
    /// The ad request comes before the window check, so it runs even when the pause is refused.
    /// </summary>
    public void pausebutton()
    {
        MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalpause");
        Play_ButtonClickSound();
       if (!successwind.enabled && !failwind.enabled && !Startcanvas.enabled)
        {
            pausewind.enabled = true;
            joystick.SetActive(false);
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Marks the current level complete in the MadLevel profile and sets completed for
    /// WaitForAnimation.
    /// </summary>
    void MarkLevelCompleted()
    {
        MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
        completed = true;
    }
    /// <summary>
    /// Waits 2 seconds of scaled time. For a completed level it continues through the extension if
    /// allowed, else loads the next level in the group, else returns to level select. Without
    /// completion it goes straight to level select.
    /// </summary>
    IEnumerator WaitForAnimation()
    {
        yield return new WaitForSeconds(1f + 1f);
        if (completed)
        {
            if (MadLevel.hasExtension && MadLevel.CanContinue())
            {
                MadLevel.Continue();
            }
            else if (MadLevel.HasNextInGroup(MadLevel.Type.Level))
            {
                MadLevel.LoadNextInGroup(MadLevel.Type.Level);
            }
            else
            {
                LoadLevelSelectScreen();
            }
        }
        else
        {
            LoadLevelSelectScreen();
        }
    }
    /// <summary>
    /// A level named MainLevel comes first. Otherwise it picks the lowest-order level of type Other
    /// in the current group. If there is none, FirstOrDefault gives null and only an error is
    /// logged.
    /// </summary>
    public void LoadLevelSelectScreen()
    {
        if (MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null)
        {
            MadLevel.LoadLevelByName("MainLevel");
            return;
        }
        string name = MadLevel.currentGroupName;
        MadLevelConfiguration.Group g = MadLevel.activeConfiguration.FindGroupByName(name);
        MadLevelConfiguration.Level level = (from lvl in MadLevel.activeConfiguration.levels where (lvl.groupId == g.id && lvl.type == MadLevel.Type.Other) orderby lvl.order select lvl).FirstOrDefault();
        if (level != null)
        {
            MadLevel.LoadLevelByName(level.name);
        }
        else
        {
            Debug.LogError("Cannot found level to get back to :-(");
        }
    }
    /// <summary>
    /// After 0.1 s it restores the clip saved in Start and plays it on loop.
    /// </summary>
    private IEnumerator waitSeconds()
    {
        yield return new WaitForSeconds(0.1f);
        audio.clip = defaultClip;
        audio.loop = true;
        audio.Play();
    }
    void Play_ButtonClickSound()
    {
        AudioSource.PlayClipAtPoint(sound_touch, transform.position);
    }
    /// <summary>
    /// True from Start until the first frame after the timer runs out.
    /// </summary>
    bool firstFail;
    /// <summary>
    /// random.Next(0, 99) returns 0 to 98, so 40 of 99 outcomes fall below 40. That is about a 40%
    /// chance of an interstitial per attack click.
    /// </summary>
    void AttackClick()
    {
        System.Random random = new System.Random();
        int randomnumber = random.Next(0, 99);
        if (randomnumber < 40)
        {
            MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalattack");
        }
    }  
}
