/*
 * Runs the main menu: airplane shop, coins and bombs, the Escape key, scene changes and the
 * game-services prompt. Update reads AllInfoGamer every frame and redraws the selected airplane,
 * its bonuses, the arrows and the buy/play buttons. PanelActive components keep panelActive
 * pointing at the top open panel, and Escape closes panels from it. Other scripts reach the shared
 * InfoWindow through the Canvas object's MenuManager. Scene loads wait for AnimWndowMenu to finish
 * its animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Text bestScoreText;
	public GameObject panelAnim;
	
	/// <summary>
	/// The shared dialog object. Other scripts find it through GameObject.Find("Canvas").
	/// </summary>
	public GameObject InfoWindow;
	/// <summary>
	/// The top open panel. PanelActive sets it on enable and restores the previous one on disable.
	/// Null when no panel is registered.
	/// </summary>
	public GameObject panelActive;//for button back;
	
	public Text buttonNumbText;
	
	//for magazine;
	public Image imageFly;
	
	public GameObject imageSpeed;
	public GameObject imageRotation;
	public Text imageSpeedText;
	public Text imageRotationText;
	
	public Button leftButton;
	public Button rightButton;
	public Button buttonPlay;
	public Button buttonGold;
	public Text textGold;
	public Text coinText;
	private AllInfoGamer allInfoGamer;
    //---------------------------;
    private const int oneBombCoin = 50;
    /// <summary>
    /// Holds the press start time, then is reused for how long the press lasted.
    /// </summary>
    private float secondHold;
	
    void Start () { 
       
       GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelAnim);
       Time.timeScale = 1;
       coinText.text = AllInfoGamer.allInfoGame.gameInfo.coin.ToString();
       bestScoreText.text = AllInfoGamer.allInfoGame.gameInfo.yBS.ToString();
       
       // The prompt shows only once, because either answer stores this key.
       if(!PlayerPrefs.HasKey("connectGPGS"))StartCoroutine(InfoConnectGPGS());
	}
	
    private IEnumerator InfoConnectGPGS()
    {
	    // Uses a real-time wait, so it still fires if timeScale is 0.
	    yield return new WaitForSecondsRealtime(1.2f);
	    GameObject objWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
	    objWindow.GetComponent<InfoWindow>().InicializationWindow(26,true,true,false,string.Empty,true);
		objWindow.GetComponent<InfoWindow>().
		buttonOk.onClick.AddListener(() => { ClientConnect(true); });
		objWindow.GetComponent<InfoWindow>().
		buttonNo.onClick.AddListener(() => { ClientConnect(false); });
    }
    
    public void ClientConnect(bool b)
    {
        if(b)
        {
          PlayerPrefs.SetString("connectGPGS","1");
          MyManagerGPS.ConnectGPS();
        }else
        {
          PlayerPrefs.SetString("connectGPGS","0");
        }
        
    }
   
    void Update () { 
       
        allInfoGamer = AllInfoGamer.allInfoGame;
       
       //for magazine;
        imageFly.sprite = allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].spriteFly;
        
        float speedBonus = allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].speedFly;   
        float turnBonus = allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].turnSpeed;
        
        // A multiplier above 1 is shown as a bonus: 1.15 gives 0.15 * 20 = 3, shown as "+3".
        // Values at or below 1 hide the icon.
        if(speedBonus>1)
        {
        imageSpeed.SetActive(true);
        speedBonus-=1;
        speedBonus*=20;
        imageSpeedText.text = "+"+(int)Mathf.Round(speedBonus);
        }else
        {
        imageSpeed.SetActive(false);
        }
        
        if(turnBonus>1)
        {
        imageRotation.SetActive(true);
        turnBonus-=1;
        turnBonus*=20;
        imageRotationText.text = "+"+(int)Mathf.Round(turnBonus);
        }
        else
        {
        imageRotation.SetActive(false);
        }
        
        // Hides each arrow at its end of the airplane list.
        if(allInfoGamer.thisSeansAirplane==0)
        {
        leftButton.gameObject.SetActive(false);
        }else
        {
        leftButton.gameObject.SetActive(true);
        }
       
        if(allInfoGamer.thisSeansAirplane==allInfoGamer.flyInfo.Length-1)
        {
        rightButton.gameObject.SetActive(false);
        }else
        {
        rightButton.gameObject.SetActive(true);
        }
        
        bool isBuy = false;
        // opAir holds the indexes of bought airplanes. If the selected one is missing, the buy
        // button and its price show.
        foreach(int i in allInfoGamer.gameInfo.opAir)
        {
        if(i==allInfoGamer.thisSeansAirplane) isBuy = true;
        } 
        
        if(isBuy)
        {
        buttonPlay.gameObject.SetActive(true);
        buttonGold.gameObject.SetActive(false);
        } 
        else
        {
        buttonPlay.gameObject.SetActive(false);
        buttonGold.gameObject.SetActive(true);
        textGold.text = allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].goldFly.ToString();
        
        }
        
        coinText.text = allInfoGamer.gameInfo.coin.ToString();
        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(panelActive!=null)
            {
                // Canvas asks to exit, the info window animates closed, and other panels press
                // their ButtonBack child or are just hidden.
                switch(panelActive.name)
                {
                   case "Canvas":
	                  ExitGame();
	               break;
	              
	               case "InfoWindow":
	               GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelActive);
	               gameObject.GetComponent<AudioSource>().Play();
	               break;
	               
	               default:
	                 if(panelActive.transform.Find("ButtonBack")!=null)
		             {
		            		panelActive.transform.Find("ButtonBack").GetComponent<Button>().onClick.Invoke();
		             }else
		             {
		            		panelActive.SetActive(false);
		            		gameObject.GetComponent<AudioSource>().Play();
		             }
		           break;
                }
            
            }else
            {
            
                // With no panel open, the exit prompt shows only when no tutorial panel is
                // present.
                GameObject iPanel = GameObject.FindGameObjectWithTag("PanelTutorial");
                if(iPanel==null)
                {
                  ExitGame();
                }
            }
        }
        
        buttonNumbText.text = allInfoGamer.gameInfo.bombN.ToString();
    }
   
   public void ExitGame()
   {
       GameObject objWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
       objWindow.GetComponent<InfoWindow>().InicializationWindow(25,true,true,false,string.Empty,true);
	   objWindow.GetComponent<InfoWindow>().
	   buttonOk.onClick.AddListener(ExitGameOk);
   }
   
   public void ExitGameOk()
   {
      Application.Quit();  
   }
    
    public void Play()
    {
        Time.timeScale = 1; 
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelAnim);
        StartCoroutine(PlayEndAnim("Game"));
    }
    
    private IEnumerator PlayEndAnim(string nameScene)
    {
      // Checks once per frame until the close animation ends, then loads the scene asynchronously.
      while(GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ThisTimeAnim)
      {
        yield return true;
      }
      SceneManager.LoadSceneAsync(nameScene);
    }
    
    public void ButtonLeftRight(int numb)
    {
        allInfoGamer.ButtonSelectAirplane(numb);
    }
    
    public void ButtonGoldMagazin()
    {
        // Buys only when coins cover the price. Otherwise it shows message 24.
        if(allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].goldFly <= allInfoGamer.gameInfo.coin)
        {
          allInfoGamer.SaveOptionsMagazine();
        }else
        {
           GameObject objWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
           objWindow.GetComponent<InfoWindow>().InicializationWindow(24,false,false,true,string.Empty,true);
        }
    }
    
    public void ADSButton()
    { 
        ADSManager.thisADS.ADSButton();
    }
    
    public void OkButtonVideoPanel()
    {
        ADSManager.thisADS.OkVideoButton();
    }
    
    public void AddBombButton()
    {
    	GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
        // Owned bombs are capped at 5.
        if(allInfoGamer.gameInfo.bombN < 5)
        {
          if(allInfoGamer.gameInfo.coin>=oneBombCoin)
          {
          	// anim false keeps the window open on OK. AddOneBomb then calls AddBombButton again,
          	// which offers another bomb or shows the cap or no-coins message.
          	thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(11,true,true,false,string.Empty,false);
          	thisObjWindow.GetComponent<InfoWindow>().
			buttonOk.onClick.AddListener(AddOneBomb);
          }else
          {
            thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(12,false,false,true,string.Empty,true);
          }
        
        }else
        {
           thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(13,false,false,true,string.Empty,true);
        }
    }
    
    private void AddOneBomb()
    {
        allInfoGamer.gameInfo.bombN+=1;
        allInfoGamer.gameInfo.coin-=oneBombCoin;
        allInfoGamer.SaveOptions(true);
        AddBombButton();    
    }

    /// <summary>
    /// Called with true on press and false on release. A hold longer than 3 s calls ShowSelectUI if
    /// signed in.
    /// </summary>
    public void ShowSave(bool b)
    {
      if(b)
      {
         secondHold = Time.realtimeSinceStartup;
      }else
      {
           secondHold = Time.realtimeSinceStartup - secondHold;
           if(secondHold>3)
           {
               if(MyManagerGPS.ReturnIsConnecting())
               {
               MyManagerGPS.ShowSelectUI();
               }
               
            Debug.Log("Test 3 seconds");
           }
      }

    }
	
	public void StartMultiplayer()
	{
	  // Does nothing while a sync is running.
	  if(!MyManagerGPS.syncData)
	  {
	    if(MyManagerGPS.ReturnIsConnecting())
		{
		  Time.timeScale = 1; 
		  GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelAnim);
		  StartCoroutine(PlayEndAnim("MultiplayerScene"));
		 }else
		 {
		    // Stores this method to run again once sign-in succeeds.
		    MyManagerGPS.windowOpenDelegateOther = new MyManagerGPS.WindowOpenDelegateOther(StartMultiplayer);
		    MyManagerGPS.ConnectGPS();
		 }
	  }
	
	}
}
