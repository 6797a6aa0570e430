/*
 * Every LateUpdate, sets this object's Text to the localized string for idText, so a language
 * change shows at once.
 */
using UnityEngine.UI;
using UnityEngine;

public class MenuLanguage : MonoBehaviour {

	public Text textObject;
	public int idText;

	void Start() {
		
	}
	
	void LateUpdate () {
		
		LanguageInfo();
	}
	
	private void LanguageInfo()
	{
	 textObject = this.gameObject.GetComponent<Text>();
	 textObject.text = LocalizationText.allText.ReturnText(idText);
	}
}
