/*
 * Ability pick-up: on contact with anything but a rocket it plays its sound, hides and asks the
 * player's ControlPlayer to run the method named by dopFunctionName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DopFunctionScript : MonoBehaviour {
    AudioSource aS;
    GameObject player;
    float dist;
    public string dopFunctionName = string.Empty;

    void OnEnable() {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        aS = gameObject.GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").gameObject;
        // The distance at enable time is the reference; the pick-up hides once the player is more
        // than twice as far away.
        dist = Vector3.Distance(transform.position, player.transform.position);
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
    void Update() {
        if (player != null) {
            if (dist * 2f < Vector3.Distance(transform.position, player.transform.position)) {
                gameObject.SetActive(false);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag != "Rocket") {
            aS.Play();
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // SendMessage looks the method up by name at run time, so dopFunctionName must match a
            // ControlPlayer method such as Shield, Boost or NegativeZone.
            player.GetComponent<ControlPlayer>().SendMessage(dopFunctionName);
            StartCoroutine(End());
        }
    }

    IEnumerator End() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
