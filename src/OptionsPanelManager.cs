/*
 * The options screen for language, control type, sound volume and the game-services connection.
 * Start reads stored settings from OptionsManager.thisManager, and each change is written back
 * through a SaveOptions overload. A sound value of -80 means muted, and the slider and the on/off
 * icon are kept in step with it. The connection button sprite is refreshed every LateUpdate.
 */
using UnityEngine.UI;
using UnityEngine;

public class OptionsPanelManager : MonoBehaviour {

	public Sprite[] GPSButtonSprite;
	//--------------------------;
	public Button ButtonGPS;
	public Sprite[] languageIcon;
	public Image languageSprite;
	//--------------------------;
	public Sprite[] typeInpytSprite;
	public Image typeInputImage;
	private int typeInpytIdex;
	//--------------------------;
	public GameObject sliderTypeControl;
	//--------------------------;
	public GameObject soundsOnOff;
	public Sprite onSound;
	public Sprite offSound;
	//--------------------------;
	public float soundValue = -80;
	public string gameLanguage = "en";
	private int gameLanguageNumb;
	
	void Start() {
		
		gameLanguage = OptionsManager.thisManager.gameOption.GameLanguage;
		// An unlisted code leaves the index at 0.
		switch(gameLanguage)
		{
		   case "en":
		      gameLanguageNumb = 0;
		   break;
		   
		   case "ru":
		     gameLanguageNumb = 1;
		   break;
		   
		   case "uk":
		    gameLanguageNumb = 2;
		   break;
		}
		
		languageSprite.GetComponent<Image>().sprite = languageIcon[gameLanguageNumb];
		TypeInput(OptionsManager.thisManager.gameOption.ControlType);
		//------------------------
		soundValue = OptionsManager.thisManager.gameOption.SoundValue;
		// sliderTypeControl holds the volume slider here.
		sliderTypeControl.GetComponent<Slider>().value = soundValue;
		if(soundValue>-80) soundsOnOff.GetComponent<Image>().sprite = onSound;
		if(soundValue==-80) soundsOnOff.GetComponent<Image>().sprite = offSound;
	
		
		
		
	}
    //------------------GPS---------------;
    private void ReloadImageButtonGPS()
    {
       if(MyManagerGPS.ReturnIsConnecting())
       {  
          ButtonGPS.image.sprite = GPSButtonSprite[1];
       
       }else
       {
          ButtonGPS.image.sprite = GPSButtonSprite[0];
       
       }
    }
    
    public void ClickButtonGPS()
    {
       
       if(MyManagerGPS.ReturnIsConnecting())
       {
          MyManagerGPS.DisconnectGPS();
       }else
       {
          // Stores consent so MenuManager's first-run prompt is skipped.
          PlayerPrefs.SetString("connectGPGS","1");
          MyManagerGPS.ConnectGPS();
       }
       
    
    
    }
    //-----------------------------;
	void LateUpdate () {
		
		ReloadImageButtonGPS();
		
	}
	
	public void LanguageInput(int number)
	{
	// Wraps at both ends. With three languages, stepping -1 from 0 gives 2.
	gameLanguageNumb+=number;
	if(gameLanguageNumb<0)
	{
	   gameLanguageNumb = OptionsManager.thisManager.LanguageThisGame.Length-1;
	}
	if(gameLanguageNumb>=OptionsManager.thisManager.LanguageThisGame.Length)
	{
	   gameLanguageNumb = 0;
	}
	
	
	
	languageSprite.GetComponent<Image>().sprite = languageIcon[gameLanguageNumb];
	gameLanguage = OptionsManager.thisManager.LanguageThisGame[gameLanguageNumb];
	OptionsManager.thisManager.SaveOptions(gameLanguage,true);
	
	}
	
	public void MusickOnOff()
	{
	// Any audible value from -80 up to 0 mutes, and muted goes back to 0. Values above 0 are left
	// unchanged.
	if(soundValue<=0&&soundValue>-80)
	{
	   soundValue = -80;
	   OptionsManager.thisManager.SaveOptions(soundValue);
	   sliderTypeControl.GetComponent<Slider>().value = soundValue;
	   soundsOnOff.GetComponent<Image>().sprite = offSound;
	}else
	{
	  if(soundValue==-80)
	  {
	     soundValue = 0;
	     OptionsManager.thisManager.SaveOptions(soundValue);
	     sliderTypeControl.GetComponent<Slider>().value = soundValue;
	     soundsOnOff.GetComponent<Image>().sprite = onSound;
	  }
	}
	
	}
	
	public void SoundValueControl()
	{
	float thisValue = sliderTypeControl.GetComponent<Slider>().value;
	soundValue = thisValue;
	OptionsManager.thisManager.SaveOptions(thisValue);
	if(soundValue>-80) soundsOnOff.GetComponent<Image>().sprite = onSound;
	if(soundValue==-80) soundsOnOff.GetComponent<Image>().sprite = offSound;
	
	}
	
	private void TypeInput(string mySelectInput)
	{
		// Checks only the first two entries. If the string matches neither, the sprite and index
		// stay as they were.
		if(mySelectInput==OptionsManager.thisManager.SelectInput[0])
		{
	   	typeInputImage.sprite = typeInpytSprite[0];  
	   	typeInpytIdex = 0;
		}
		if(mySelectInput==OptionsManager.thisManager.SelectInput[1])
		{
	   	typeInputImage.sprite = typeInpytSprite[1];  
	   	typeInpytIdex = 1;
		}
	  
	}
	
	public void DropTypeControl(int number)
	{
	// Wraps using the sprite count. Stepping +1 from the last index gives 0.
	int index = typeInpytIdex + number;
	    if(index<0)
	    {
	       index = typeInpytSprite.Length-1;
	    }
	    if(index>typeInpytSprite.Length-1)
	    {
	       index = 0;
	    }
	    TypeInput(OptionsManager.thisManager.SelectInput[index]);
	    OptionsManager.thisManager.SaveOptions(OptionsManager.thisManager.SelectInput[index]);
	
	}
	
	public void ButtonPrivatePolitecy()
	{
		// Opens the privacy policy page in the browser.
		Application.OpenURL("https://privacy.example/policy");
	}
}
