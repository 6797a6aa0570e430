/*
 * Coin pick-up that adds one to the flight's coin count on contact and hides itself once the
 * player has moved far away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour {
    AudioSource aS;
    GameObject player;
    float dist;
    void OnEnable() {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        aS = gameObject.GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").gameObject;
        // Distance when enabled is the reference: spawned 4 units from the player, the coin
        // disables itself beyond 10 (2.5 times).
        dist = Vector3.Distance(transform.position, player.transform.position);
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }

    // Update is called once per frame
    void Update() {
        if ((player != null)) {
            if (dist * 2.5f < Vector3.Distance(transform.position, player.transform.position)) {
                gameObject.SetActive(false);
            }
        }

    }
    void OnTriggerEnter2D(Collider2D other) {
        // Rockets and negative zones pass through; anything else collects the coin.
        if ((other.gameObject.tag != "Rocket") && (other.gameObject.tag != "NegativeZone")) {
            // Only a coin seen by a camera counts toward the coin quest.
            if (gameObject.GetComponent<SpriteRenderer>().isVisible) {
                AllInfoGamer.allInfoGame.Statistic(AllInfoGamer.QuestionNameFuction.coinSelect);
            }
            aS.Play();
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            AllInfoGamer.allInfoGame.ThisSeanseCoinMethod(1);
            // Collider and sprite go off at once so it can't be taken twice, while the object
            // stays active 1.5 s for the sound.
            StartCoroutine(End());
        }
    }

    IEnumerator End() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
