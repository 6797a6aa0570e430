/*
 * Scales UI windows in or out and counts running animations so ThisTimeAnim lets callers such as
 * ControlManager wait before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimWndowMenu : MonoBehaviour {
    /// <summary>
    /// Animations in progress; ThisTimeAnim is true while non-zero.
    /// </summary>
    int numbCorootine = 0;
    public bool ThisTimeAnim {
        get {
            if (numbCorootine == 0) { return false; } else { return true; }
        }
    }

    public void ActiveWindow(GameObject obj) {
        obj.SetActive(true);
        StartCoroutine(AnimWindow(0f, 1f, obj));
    }

    public void DeactiveWindow(GameObject obj) {
        StartCoroutine(AnimWindow(1f, 0f, obj));
    }

    IEnumerator AnimWindow(float posOne, float posTwo, GameObject obj) {
        numbCorootine += 1;
        // This component's own object is scaled to 1 during any animation and back to 0
        // afterwards.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        float for_bac = 1;
        if (posOne > posTwo) { for_bac = -1; }
        // Steps of about 0.077 per frame take about 13 steps from 0 to 1; X and Z follow posOne
        // and Y follows 2 - posOne for a stretch effect, e.g. 0.5 gives (0.5, 1.5, 0.5), and the
        // end scale is snapped to posTwo.
        while (posOne * for_bac < posTwo * for_bac) {
            posOne += 0.07692308f * for_bac;
            obj.GetComponent<RectTransform>().localScale = new Vector3(posOne, 2 - posOne, posOne);
            yield return new WaitForSecondsRealtime(0.0001f);
        }
        obj.GetComponent<RectTransform>().localScale = new Vector3(posTwo, posTwo, posTwo);
        if (for_bac < 0) { obj.SetActive(false); }
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        numbCorootine -= 1;
    }

}
