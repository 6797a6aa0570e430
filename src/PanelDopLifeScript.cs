/*
 * The extra-life offer after a hit: InicializationPanel shows it; its two buttons either play the
 * rewarded video (which continues the flight) or end the flight.
 */
using UnityEngine;

public class PanelDopLifeScript : MonoBehaviour {

	public void InicializationPanel()
	{
		GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(gameObject);
	}

	public void ButtonVideo()
	{
		GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(gameObject);
		ADSManager.thisADS.ShowVideo();
	}

	public void ButtonNo()
	{
		GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(gameObject);
		GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().DopLifeFalse();
	}
}
