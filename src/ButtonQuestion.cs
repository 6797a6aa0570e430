/*
 * Opens the question panel once game-services sign-in is active and not syncing. If not signed in,
 * it stores ButtonPress as the callback and starts connecting, so the press can repeat after
 * sign-in. While a sync runs, it shows a message instead. LoadTimer waits for
 * AllInfoGamer.LoadTime, stores a start time if none exists, schedules an Android notification and
 * then shows the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonQuestion : MonoBehaviour {

	public GameObject infoVizionQuestion;
	public Text infoTextVizionQuestion;
	public GameObject PannelQuestion;
	
	public void ButtonPress()
	{
	  if(MyManagerGPS.ReturnIsConnecting())
	  {
	    if(!MyManagerGPS.syncData)
	    {
	      StartCoroutine(LoadTimer());
	    }else
	    {
	      Debug.Log("SYNC_please wait");
	      GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
	      thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(9,false,false,true,string.Empty,true);
	    }
	    
	  }else
	  {
	    MyManagerGPS.windowOpenDelegateOther = new MyManagerGPS.WindowOpenDelegateOther(ButtonPress);
	    MyManagerGPS.ConnectGPS();
	  }
	}
	
	private IEnumerator LoadTimer()
	{
	   // Waits for the server-time coroutine so errorLoad and timeSec are set before use.
	   yield return StartCoroutine(AllInfoGamer.allInfoGame.LoadTime());
	   if(AllInfoGamer.allInfoGame.errorLoad)
	   {
	     GameObject thisObjWindow = GameObject.Find("Canvas").GetComponent<MenuManager>().InfoWindow;
		 thisObjWindow.GetComponent<InfoWindow>().InicializationWindow(7,false,false,true,string.Empty,true);
	   }else
	   {
	     // Zero means no start time is stored, so the current server time is saved as it.
	     if(AllInfoGamer.allInfoGame.gameInfo.questIn.ty.time==0)
	     {
	       AllInfoGamer.allInfoGame.gameInfo.questIn.ty.time = AllInfoGamer.allInfoGame.timeSec;
	       AllInfoGamer.allInfoGame.SaveOptions(true);
	     }
	     AllInfoGamer.allInfoGame.TimerMethod();
	     // Both values are milliseconds since the Unix epoch.
	     System.DateTime thisTime = new System.DateTime(1970,1,1,0,0,0,0).AddMilliseconds(AllInfoGamer.allInfoGame.timeSec);
	     System.DateTime prevTime = new System.DateTime(1970,1,1,0,0,0,0).AddMilliseconds(AllInfoGamer.allInfoGame.gameInfo.questIn.ty.time);
	     // Cuts the stored time to midnight and adds a day. A stored 15:20 becomes 00:00 of the
	     // next day.
	     prevTime = new System.DateTime(prevTime.Year,prevTime.Month,prevTime.Day,0,0,0,0).AddDays(1);
	     // Uses only the hour, minute and second parts of the gap, each made positive. A gap of 1
	     // day 2 h gives a 2 h delay.
	     TestNotification(new System.TimeSpan(System.Math.Abs((thisTime-prevTime).Hours),System.Math.Abs((thisTime-prevTime).Minutes),System.Math.Abs((thisTime-prevTime).Seconds)));
	     PannelQuestion.SetActive(true);
		 PannelQuestion.GetComponent<QuestionPanelManager>().PanelQuestionOn();
	   
	   }
	   
	}
	
	private void TestNotification(System.TimeSpan thisTimeSpan)
    {
      // Clears earlier notifications so only this reminder stays scheduled.
      Assets.SimpleAndroidNotifications.NotificationExample.CancelAll();
      Assets.SimpleAndroidNotifications.NotificationExample.ScheduleNormal(thisTimeSpan);
    }
}
