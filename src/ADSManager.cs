/*
 * Keeps one ads object alive across scenes, starts the ads service and runs rewarded videos. The
 * coin reward has a five-minute cooldown, kept as a UTC time in PlayerPrefs. ADSButton checks that
 * an ad is ready and that the cooldown is over, then opens the shared info window. That window's
 * OK button goes through MenuManager.OkButtonVideoPanel to OkVideoButton, whose result handler
 * saves the time and grants coins. ShowVideo is a separate path: when its video finishes, it calls
 * the player's DopLifeTrue. LoadTime has to run before the wait message is built, because it sets
 * the seconds field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;

public class ADSManager : MonoBehaviour {

	/// <summary>
	/// Seconds left on the cooldown. LoadTime sets it, and OnConnection formats it as
	/// minutes:seconds.
	/// </summary>
	private double seconds;
	public static ADSManager thisADS;
	/// <summary>
	/// Coins passed to SaveOptions when a reward video ends as Finished or Skipped.
	/// </summary>
	private int coin = 500;
	/// <summary>
	/// PlayerPrefs key for the UTC time of the last rewarded video.
	/// </summary>
	private string nameHash = "TimeVideo";
	
	//--------------------------------------------;
	private void Awake()
	{
		// The first instance becomes the singleton and survives scene loads. Copies created when a
		// scene reloads destroy themselves.
		if(thisADS==null)
		{
			DontDestroyOnLoad(gameObject);
			thisADS = this;
		}else
		{
			if(thisADS!=this)
			{
				Destroy(gameObject);
			}
		
		}
		
		
	}
	private void Start()
	{
		ActiveADS();
		
	}
	
	
	//--------------------------------;
	private void ActiveADS()
	{
		if(Advertisement.isSupported)
		{
			// The second argument is the Unity Ads test-mode flag.
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}else
		{
			Debug.Log("platform not working");
		}
	
	}
	
	public bool ReturnIsReadyADS()
	{
		return Advertisement.IsReady();
	
	}
	
	//------------------------------------------;
	public void ADSButton()
	{
		StartCoroutine(OnConnection());
	}
	
	public void OkVideoButton()
	{
		
		Advertisement.Show("rewardedVideo",new ShowOptions{resultCallback = HandleAdResult});
	
	}
	
	public void ShowVideo()
	{
		
		Advertisement.Show("rewardedVideo",new ShowOptions{resultCallback = HandleAdResultVideo});
	}
	
	private void HandleAdResultVideo(ShowResult result)
	{
		switch(result)
		{
			case ShowResult.Finished:
				GameObject.FindGameObjectWithTag("Player").GetComponent<ControlPlayer>().DopLifeTrue();
			break;
			
			case ShowResult.Skipped:
				Debug.Log("Skipped");
			break;
			
			case ShowResult.Failed:
				Debug.Log("failed");
			break;
		}
	
	}
	
	IEnumerator OnConnection()
	{ 
		// Waits one frame before the readiness check.
		yield return null;
		if(ReturnIsReadyADS())
		{
		   
		   // True means no cooldown is running, so the offer dialog opens. False shows the
		   // remaining wait.
		   if(LoadTime())
		   {
				if(GameObject.Find("Canvas")!=null)
				{
				    GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
				    // The listener is added only after InicializationWindow, because that call
				    // clears every buttonOk listener.
				    thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(8,true,true,false,string.Empty,true);
					thisObjWindow.GetComponent<InfoWindow>().
					buttonOk.onClick.AddListener(GameObject.Find("Canvas").GetComponent<MenuManager>().OkButtonVideoPanel);
				}
				
		   }else
		   {
				if(GameObject.Find("Canvas")!=null)
				{
				    // For example, 125.4 remaining seconds becomes "2" and "05", shown as "2:05".
				    System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(seconds);
				    string minutesText = timeSpan.Minutes.ToString();
				    string secondsText = string.Format("{0:00}", timeSpan.Seconds);
					GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
					thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(9,false,false,true,minutesText+":"+secondsText,true);
				}
		   }
				
		}else
		{
				if(GameObject.Find("Canvas")!=null)
				{
					GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
					thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(10,false,false,true,string.Empty,true);
				}
		}
	}
	
	private void HandleAdResult(ShowResult result)
	{
		
		switch(result)
		{
		
			case ShowResult.Finished:
			   // Skipped is handled the same as Finished. Both start the cooldown and grant the
			   // coins.
			   SaveTime(System.DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture));
			   AllInfoGamer.allInfoGame.SaveOptions(coin,true);
			break;
			
			case ShowResult.Skipped:
			   SaveTime(System.DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture));
			   AllInfoGamer.allInfoGame.SaveOptions(coin,true);
			break;
			
			case ShowResult.Failed:
			   Debug.Log("failed");
			break;
		
		}
	
	}
	//----------------------------------;
	
	private void SaveTime(string thisTime)
	{
		PlayerPrefs.SetString(nameHash,thisTime);
		PlayerPrefs.Save();
	}
	
	private bool LoadTime()
	{
		bool isActive = false;
		if(PlayerPrefs.HasKey(nameHash))
		{
		   string timeString = PlayerPrefs.GetString(nameHash);
		   // Parsed with the invariant culture so it reads the format HandleAdResult wrote.
		   System.DateTime oldDate = System.DateTime.Parse(timeString, System.Globalization.CultureInfo.InvariantCulture);
		   seconds = (System.DateTime.UtcNow - oldDate).TotalSeconds;
		  
		  // A negative gap (clock moved back) or a gap over 300 s ends the cooldown. A video 100 s
		  // ago leaves 200 s and returns false.
		  if(seconds<0 || seconds>300)
		  {
		     seconds = 0; 
		     isActive = true;
		  }else
		  {
		     seconds = 300 - seconds;
		     isActive = false;
		  }
		}
		else
		{
			// No stored time means no rewarded video yet, so the reward is available.
			isActive = true;
		
		}
		return isActive;
	}
	
	
}
