/*
 * Shows the timer levels of shield, boost and negative zone and sells upgrades for them.
 * AddSeconds prices the chosen upgrade by how many levels it is above its start value, saves the
 * price and type in fields and opens the info window. ButtonOk is attached to OK only when the
 * player can pay. It saves the purchase through SaveLvlUpDopFunction and refreshes the labels.
 */
using UnityEngine.UI;
using UnityEngine;

public class LvlUpPanelManager : MonoBehaviour {

	public Text timeTextShield;
	public Text timeTextBoost;
	public Text timeTextNegativeZone;
	private const int maxSecondAdd = 15;
	private int coin;
	private string dopFunctionType = string.Empty;
	
	//-------------------------------------;
	private void Start()
	{
		timeTextShield.text = AllInfoGamer.allInfoGame.gameInfo.tShield.ToString();
		timeTextBoost.text = AllInfoGamer.allInfoGame.gameInfo.tBoost.ToString();
		timeTextNegativeZone.text = AllInfoGamer.allInfoGame.gameInfo.tNegZon.ToString();
	}
	
	/// <summary>
	/// Refreshes the labels each time the panel opens, since values may change while it is hidden.
	/// </summary>
	private void OnEnable()
	{
		timeTextShield.text = AllInfoGamer.allInfoGame.gameInfo.tShield.ToString();
		timeTextBoost.text = AllInfoGamer.allInfoGame.gameInfo.tBoost.ToString();
		timeTextNegativeZone.text = AllInfoGamer.allInfoGame.gameInfo.tNegZon.ToString();
	
	}
	
	public void AddSeconds(string dopFunction)
	{
		// This local price hides the coin field until it is copied there below.
		int coin = 50;
		int differenceValue = 0;
		// An unknown type keeps the base price of 50 and a difference of 0.
		switch(dopFunction)
		{
			case "shield":
			   differenceValue = AllInfoGamer.allInfoGame.gameInfo.tShield - AllInfoGamer.allInfoGame.startTimeShield;
			   if(differenceValue!=0)
			   {
			     // Price grows by 30% per level and is cut to an integer at each step: 50, 65, 84,
			     // 109.
			     for(int i = 0;i<differenceValue;i++){coin = (int)(coin*1.3f);}
			   
			   }
			break;

			case "boost":
			   differenceValue = AllInfoGamer.allInfoGame.gameInfo.tBoost - AllInfoGamer.allInfoGame.startTimeBoost;
			   if(differenceValue!=0)
			   {
			     for(int i = 0;i<differenceValue;i++){coin = (int)(coin*1.3f);}
			   
			   }
			break;
			
			case "negativeZone":
			   differenceValue = AllInfoGamer.allInfoGame.gameInfo.tNegZon - AllInfoGamer.allInfoGame.startTimeNegativeZone;
			   if(differenceValue!=0)
			   {
			     for(int i = 0;i<differenceValue;i++){coin = (int)(coin*1.3f);}
			   
			   }
			break;
		
		}
		this.coin = coin;
		this.dopFunctionType = dopFunction;
		GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
		// At 15 or more levels above the start value, the upgrade is refused with message 22.
		if(differenceValue<maxSecondAdd)
		{
			if(coin <= AllInfoGamer.allInfoGame.gameInfo.coin)
			{
			   thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(5,true,true,false,string.Empty +"\n"+ coin.ToString()+" "+LocalizationText.allText.ReturnText(21),true);
			   // Added after InicializationWindow, which clears OK listeners.
			   thisObjWindow.GetComponent<InfoWindow>().
			   buttonOk.onClick.AddListener(ButtonOk);
			}else
			{
			  // Too few coins: shows the price with only the central button, so nothing can be
			  // bought.
			  thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(5,false,false,true,string.Empty +"\n"+ coin.ToString()+" "+LocalizationText.allText.ReturnText(21),true);
			}
		}else
		{
		  thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(22,false,false,true,string.Empty,true);
		}

	}
	
	public void ButtonOk()
	{
		AllInfoGamer.allInfoGame.SaveLvlUpDopFunction(coin,dopFunctionType);
		timeTextShield.text = AllInfoGamer.allInfoGame.gameInfo.tShield.ToString();
		timeTextBoost.text = AllInfoGamer.allInfoGame.gameInfo.tBoost.ToString();
		timeTextNegativeZone.text = AllInfoGamer.allInfoGame.gameInfo.tNegZon.ToString();
		
	}

}
