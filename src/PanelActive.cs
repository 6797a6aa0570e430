/*
 * While enabled, registers this panel as MenuManager.panelActive. It remembers the previous panel
 * and restores it on disable, so nested panels form a stack that Escape unwinds.
 */
using UnityEngine;

public class PanelActive : MonoBehaviour {

   GameObject thisParent;
   GameObject globalParent;
   
   private void OnEnable()
   {
      globalParent = GameObject.Find("Canvas");
      thisParent = globalParent.GetComponent<MenuManager>().panelActive;
      GameObject.Find("Canvas").GetComponent<MenuManager>().panelActive = this.gameObject;
   }
   
   private void OnDisable()
   {
      // Uses the Canvas cached on enable.
      globalParent.GetComponent<MenuManager>().panelActive = thisParent;
   
   }
}
