/*
 * Drives the main menu. On start it requests an interstitial, forces landscape, restores normal
 * time scale, hides the exit and rate windows, and hides btn1 when adsOff is set. Button handlers
 * toggle global audio, open external pages, and show or dismiss the exit window. While that window
 * is open, the four main buttons are disabled so they take no clicks. Releasing Escape hands
 * control to a native exit handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SIS;


public class mainmenu : MonoBehaviour
{
	public Canvas exitwind;
	public Canvas ratewind;
	public Button playbtn;
	public Button morebtn;
	public Button ratebtn;
	public Button exitbtn;
    public Button volumeBtn;
    public GameObject btn1;
	public AudioClip sound_touch;
	private AudioSource audio;
	private AudioClip defaultClip;
    public bool adsOff;

    // Use this for initialization
    void Start()
	{
		MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalmainmenu");
		audio = GetComponent<AudioSource>();
		audio.volume = 1f;
		defaultClip = audio.clip;
		exitwind = exitwind.GetComponent<Canvas>();
		ratewind = ratewind.GetComponent<Canvas>();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Resets timeScale to 1 so a pause left by another scene does not freeze this menu.
		Time.timeScale = 1.0f;
        volumeBtn = volumeBtn.GetComponent<Button>();
        playbtn = playbtn.GetComponent<Button>();
        morebtn = morebtn.GetComponent<Button>();
        ratebtn = ratebtn.GetComponent<Button>();
        exitbtn = exitbtn.GetComponent<Button>();
        exitwind.enabled = false;
        ratewind.enabled = false;
        if (adsOff)
        {
            btn1.SetActive(false);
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
	public void triggerAudio ()
	{

		// Toggles between fully muted and full volume. The on and off sprites must exist under a
		// Resources folder for Resources.Load to find them.
		if (AudioListener.volume > 0) {
			AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off");

		} else {
			AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on");
        }

	}
	public void play ()
	{
		MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalselectchar");
		DBManager.isPurchased("no_ads");
		// Leads to the vehicle selection scene after requesting an interstitial.
		SceneManager.LoadScene("InAppurchase");
	}


	/// <summary>
	/// Called from the rate window: it swaps to the exit window and locks the main buttons, as exit
	/// does.
	/// </summary>
	public void ratewind1()
	{
		ratewind.enabled = false;
		exitwind.enabled = true;
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}

	public void rateUrl()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase");
		Play_ButtonClickSound();
	}

	public void moregames()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		Play_ButtonClickSound();
	}

	public void exit()
	{
		exitwind.enabled = true;
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}

	public void yespressed()
	{
		Play_ButtonClickSound();

		Application.Quit();
	}

	public void fbLink()
	{
		Application.OpenURL("https://www.facebook.com/lorletor");

	}

	/// <summary>
	/// Undoes exit by hiding the window and re-enabling the four buttons; back does the same and
	/// also hides the rate window.
	/// </summary>
	public void Nopressed()
	{
		Play_ButtonClickSound();
		exitwind.enabled = false;
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
	}

	public void back()
	{
		Play_ButtonClickSound();
		exitwind.enabled = false;
		ratewind.enabled = false;
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
	}

	public void later()
	{
		Play_ButtonClickSound();
		ratewind.enabled = false;
		exitwind.enabled = true;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			MyAdsManager.Instance.ShowAd(MyAdsTypes.INTERSTITIAL, "intervalexitgame");
			// Calls onExit on the current Android activity through the player class, so this path
			// relies on running in the Android player.
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("onExit");
		}
	}





}
