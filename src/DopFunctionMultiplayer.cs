/*
 * Handles a power-up pickup in the multiplayer scene. When a non-rocket collider touches it, it
 * sends its effect name to the player, hides itself, records its id in InstObjectMultiplayer for
 * the next outgoing packet, and on the host also calls StartAddDopFunction. After 1.5 s it
 * deactivates, and OnEnable resets it for reuse.
 */
using System.Collections;
using UnityEngine;

public class DopFunctionMultiplayer : MonoBehaviour {

    //идентификатор доп функции
    public byte identificationDopFunction;

    // информация о доп функции
    public string dopFunctionName = string.Empty;

    /// <summary>
    /// Name of the method sent to the player via SendMessage, such as Shield, Boost or NegativeZone
    /// on ControlPlayerMultiplayer.
    /// </summary>
    AudioSource aS;
    GameObject player;

    bool up;

	/// <summary>
	/// Re-enabling restores the renderer, collider and pickup flag that a previous pickup turned
	/// off, and looks up the Player-tagged object again.
	/// </summary>
	void OnEnable ()
	{
        this.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        aS = this.gameObject.GetComponent<AudioSource>();
        player = GameObject.FindWithTag ("Player").gameObject;
        this.gameObject.GetComponent<CircleCollider2D> ().enabled = true;
        up = false;
	}

	void OnTriggerEnter2D (Collider2D other)
	{

        if (other.gameObject.tag != "Rocket") {
            DopFunctionUp();
        }
	}

    public void DopFunctionUp() {
        // Guards against a second pickup while the object waits out its deactivation delay.
        if (!up)
        {
            // Both roles report the picked id via idDopFunctionDead; only the host also calls
            // StartAddDopFunction.
            if (TestGPGSMultiLogick.tgml.gameObject.GetComponent<GPGSMultiplayer>().thisHost)
            {
                player.SendMessage(dopFunctionName);
                DopFunctionUpClient();
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunctionDead = identificationDopFunction;
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().StartAddDopFunction();
            }
            else
            {
                player.SendMessage(dopFunctionName);
                DopFunctionUpClient();
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().idDopFunctionDead = identificationDopFunction;
            }
            aS.Play();
            up = true;
        }
    }

    /// <summary>
    /// Hides the pickup at once but keeps the object active for 1.5 s, letting the pickup sound
    /// finish.
    /// </summary>
    public void DopFunctionUpClient() {
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;
        this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        StartCoroutine("End");
    }

    private IEnumerator End() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive (false);
    }
}
