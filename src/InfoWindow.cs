/*
 * A reusable dialog. InicializationWindow sets the localized text plus any extra text, picks which
 * of the three buttons show and animates the window in. Callers attach their own OK action after
 * that call. OK listeners are cleared on every call and on disable, so actions from one use never
 * fire on the next.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class InfoWindow : MonoBehaviour { 

	public Text windowText;
	public Button buttonNo;
	public Button buttonOk;
	public Button buttonOkCentral;
	
	void Start ()
	{
		buttonNo.onClick.AddListener(DisableWindow);
		buttonOkCentral.onClick.AddListener(DisableWindow);
	}
	
	private void OnDisable()
	{		
		 buttonOk.onClick.RemoveAllListeners();
		
	}


	/// <summary>
	/// When anim is false, OK does not close the window, so only the listener the caller adds
	/// decides what happens next.
	/// </summary>
	public void InicializationWindow(int idText, bool thisButtonNo, bool thisButtonOk, bool thisButtonOkCentral,string addText = "",bool anim = true)
	{
		 
		 buttonOk.onClick.RemoveAllListeners();
		 buttonNo.onClick.RemoveAllListeners();
		 // No listeners are cleared and DisableWindow is added back, so No actions added by
		 // earlier callers do not pile up.
		 buttonNo.onClick.AddListener(DisableWindow);
		 windowText.text = LocalizationText.allText.ReturnText(idText) + string.Empty + addText;
		 buttonNo.gameObject.SetActive(thisButtonNo);
		 buttonOk.gameObject.SetActive(thisButtonOk);
		 buttonOkCentral.gameObject.SetActive(thisButtonOkCentral);
		 if(anim) buttonOk.onClick.AddListener(DisableWindow);
		 this.gameObject.SetActive(true);
		GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(gameObject);
	}
	
	public void DisableWindow()
	{
		GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(gameObject);
	}

}
