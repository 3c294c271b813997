/*
 * Runs the vehicle selection screen, showing one of three vehicles at a time and keeping the
 * chosen index in the static count that other scripts read. Vehicles 1 and 2 are gated behind a
 * TotalScore of 5000 and 10000, kept in PlayerPrefs. Selecting a vehicle that costs more than the
 * current score opens the not-enough canvas; otherwise the buy canvas opens. Buying deducts the
 * price and stores a car1 or car2 flag. A rewarded ad offers the same unlock without payment, and
 * its result callback decides whether the play or buy button is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class inappurchase : MonoBehaviour {
	/// <summary>
	/// Index of the displayed vehicle, shared statically; Start resets it to 0 so it stays equal to
	/// shown.
	/// </summary>
	public static int count;
	public GameObject[] bikes;
	public Text score;
	public Text carprice;
	public Canvas buycar;
	public Canvas maincanvas;
	public Canvas notEnoughscr;
	public Button buy;
	public Button play;

	string car1;
	string car2;
	string car3;

	int purchasedcar1;
	int purchasedcar2;
	int purchasedcar3;
	public AudioClip sound_touch;

	private AudioSource audio;
	private AudioClip defaultClip;
	public static inappurchase instance;
	int scorecount;
	/// <summary>
	/// shown is the visible vehicle index and hidden the one just turned off; both start at 0.
	/// </summary>
	int shown;
	int hidden;

	void Start ()
	{
		instance = this;
		count = 0;
		audio = GetComponent<AudioSource>();
		audio.volume = 1f;
		defaultClip = audio.clip;
		buy = buy.GetComponent<Button> ();
		buycar = buycar.GetComponent<Canvas> ();
		notEnoughscr = notEnoughscr.GetComponent<Canvas> ();
		maincanvas = maincanvas.GetComponent<Canvas> ();
		buycar.enabled = false;
		notEnoughscr.enabled = false;
		scorecount = PlayerPrefs.GetInt ("TotalScore");
		score.text = scorecount.ToString ();
		purchasedcar1 = PlayerPrefs.GetInt ("car1");
		purchasedcar2 = PlayerPrefs.GetInt ("car2");
		score.text = scorecount.ToString ();
		// Needs at least three entries in bikes. All of them are hidden, then vehicle 0 is shown
		// so the display matches count and shown being 0.
		for (int i = 0; i <= 2; i++) {
			bikes [i].SetActive (false);
		}
		bikes [0].SetActive (true);	
		carprice.text = string.Empty;
		play.gameObject.SetActive (true);
		buy.gameObject.SetActive (false);
	}

	void Update ()
	{
		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel ("MainMenu");
		}
	}


	void Play_ButtonClickSound ()
	{
		AudioSource.PlayClipAtPoint (sound_touch, transform.position);

	}
	IEnumerator waitSeconds ()
	{	
		yield return new WaitForSeconds (0.1f);
		audio.clip = defaultClip;
		audio.loop = true;
		audio.Play ();
	}
	public void nextteam ()
	{
        Play_ButtonClickSound();
        // Steps right only while shown is below 2: from 1 it becomes 2, with hidden 1 and count 2;
        // at 2 nothing changes.
        if (shown < 2 || shown==0) {
			shown++;
			hidden = shown - 1;
			count = count + 1;
			Debug.Log (count);
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);
			bikes [shown].SetActive (true);
			bikes [hidden].SetActive (false);
            
		}
	}
	public void backteam ()
	{
        Play_ButtonClickSound();
        // Steps left down to 0, mirroring nextteam so that shown and count move together.
        if (shown >0) {            
			shown--;
			hidden = shown + 1;
			count = count - 1;
			Debug.Log (count);
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);
			bikes [shown].SetActive (true);
			bikes [hidden].SetActive (false);       
		}
	}
	public void bikeselect ()
	{
        Play_ButtonClickSound();
        // Worked case with scorecount 7000: count 1 opens the buy canvas, and count 2 falls
        // through to the not-enough canvas. Vehicle 0 always goes straight to the play button.
        if (count == 0) {
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);
			return;
		}
		if (count == 1 && scorecount >= 5000)
        {
			buycar.enabled = true;
			maincanvas.enabled = false;
			return;
		}
		if (count == 2 && scorecount >= 10000)
        {
			buycar.enabled = true;
			maincanvas.enabled = false;
			return;
		}
		notEnoughscr.enabled = true;
		maincanvas.enabled = false;
	}
	public void BUYCAR ()
	{
        Play_ButtonClickSound();
        // The score is reread from PlayerPrefs so a total changed since Start is used; for
        // example, 7000 with count 1 is stored back as 2000.
        scorecount = PlayerPrefs.GetInt("TotalScore");
        purchasedcar1 = PlayerPrefs.GetInt ("car1");		 
		buycar.enabled = false;
		if (count == 1) {//scr=5000
			PlayerPrefs.SetInt ("car1", 1);
			purchasedcar1 = PlayerPrefs.GetInt ("car1");
			PlayerPrefs.SetInt ("TotalScore", scorecount - 5000);
			scorecount = PlayerPrefs.GetInt("TotalScore");
			score.text = scorecount.ToString ();
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);
			maincanvas.enabled = true;


		}
		if (count == 2) {//scr=10000
			PlayerPrefs.SetInt ("car2", 1);
			purchasedcar2 = PlayerPrefs.GetInt ("car2");
			PlayerPrefs.SetInt ("TotalScore", scorecount - 10000);
			scorecount = PlayerPrefs.GetInt("TotalScore");
			score.text = scorecount.ToString ();
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);
			maincanvas.enabled = true;

		}
  }
	public void DNTBUYCAR ()
	{
        Play_ButtonClickSound();
        buycar.enabled = false;
		maincanvas.enabled = true;
	}
	/// <summary>
	/// Reached when the rewarded ad finishes: sets the car flag for the current index without
	/// deducting any score, then returns to the main canvas.
	/// </summary>
	public void RewardedVideoAdCompleted ()
	{
		Debug.Log ("RewardedVideoAdCompleted......");
		scorecount = PlayerPrefs.GetInt("TotalScore");
		purchasedcar1 = PlayerPrefs.GetInt ("car1");		 
		buycar.enabled = false;
		if (count == 1) {//scr=5000
			PlayerPrefs.SetInt ("car1", 1);
			purchasedcar1 = PlayerPrefs.GetInt ("car1");
			scorecount = PlayerPrefs.GetInt("TotalScore");
			score.text = scorecount.ToString ();
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);


		}
		if (count == 2) {//scr=10000
			PlayerPrefs.SetInt ("car2", 1);
			purchasedcar2 = PlayerPrefs.GetInt ("car2");
			scorecount = PlayerPrefs.GetInt("TotalScore");
			score.text = scorecount.ToString ();
			buy.gameObject.SetActive (false);
			play.gameObject.SetActive (true);

		}
        notEnoughscr.enabled = false;
            maincanvas.enabled = true;

    }
    /// <summary>
    /// Reached on a failed or skipped ad: clears the car flag and shows the buy button in place of
    /// play.
    /// </summary>
    public void ifVideoNotWatched()
    {
        Debug.Log("RewardedVideoAdCompleted......");
        scorecount = PlayerPrefs.GetInt("TotalScore");
        purchasedcar1 = PlayerPrefs.GetInt("car1");
        buycar.enabled = false;
        if (count == 1)
        {//scr=5000
            PlayerPrefs.SetInt("car1", 0);
            purchasedcar1 = PlayerPrefs.GetInt("car1");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            buy.gameObject.SetActive(true);
            play.gameObject.SetActive(false);


        }
        if (count == 2)
        {//scr=10000
            PlayerPrefs.SetInt("car2",0);
            purchasedcar2 = PlayerPrefs.GetInt("car2");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            buy.gameObject.SetActive(true);
            play.gameObject.SetActive(false);

        }
        notEnoughscr.enabled = false;
        maincanvas.enabled = true;

    }
    public void watchVideo ()
	{
        Play_ButtonClickSound();
        ShowAd();
	}
    public void OK()
    {
        Play_ButtonClickSound();
        notEnoughscr.enabled = false;
        maincanvas.enabled = true;
    }
	public void playlevel ()
	{
		MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalselectlevel");
		Play_ButtonClickSound();
		Application.LoadLevel ("Madlevel");
	}

	//the ad function
	public void ShowAd(string zone="rewardedVideo")
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackHandler;
		// If the zone is not ready, no ad shows and no callback runs, so the screen stays as it
		// was.
		if(Advertisement.IsReady(zone))
		{
			Advertisement.Show(zone,options);
		}
	}

	/// <summary>
	/// Maps the ad outcome to the unlock handlers: Finished unlocks, while Failed and Skipped both
	/// fall back to the buy state.
	/// </summary>
	void AdCallbackHandler(ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Failed:
			Debug.Log("Ad failed");
			ifVideoNotWatched();
			break;
		case ShowResult.Finished:
			RewardedVideoAdCompleted();
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad Skipped");
			ifVideoNotWatched();
			break;
		}
	}
}
