/*
 * The same enable/disable stack as PanelActive, but kept in ControlManager.panelActive on the
 * Canvas object. On enable it saves the previous value, and on disable it puts that value back.
 */
using UnityEngine;

public class PanelActiveGame : MonoBehaviour {

   GameObject thisParent;
   GameObject globalParent;
   
   private void OnEnable()
   {
      globalParent = GameObject.Find("Canvas");
      thisParent = globalParent.GetComponent<ControlManager>().panelActive;
      GameObject.Find("Canvas").GetComponent<ControlManager>().panelActive = this.gameObject;
   }
   
   private void OnDisable()
   {
      // Uses the Canvas cached on enable.
      globalParent.GetComponent<ControlManager>().panelActive = thisParent;
   
   }
}
