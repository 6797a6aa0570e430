/*
 * Handles a coin pickup in a multiplayer match. A trigger contact starts the pickup only once the
 * match has started. The host adds to its coin count and reports the coin's ID to the spawner
 * object so it can run its coin logic, while a client only records the ID. In both cases the coin
 * hides itself, plays its sound and deactivates after a delay. Enabling the object again resets it
 * for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinMultiplayerLogick : MonoBehaviour
{
    private AudioSource aS;
    GameObject player;

    [HideInInspector]public byte identificationCoin;

    bool up;
        

    /// <summary>
    /// Restores the visible, collidable, not-yet-collected state, so a pooled coin can be picked up
    /// again after being reactivated.
    /// </summary>
    private void OnEnable()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        aS = gameObject.GetComponent<AudioSource>();
        player =GameObject.FindWithTag("Player").gameObject;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        up = false;
    }

    private void OnTriggerEnter2D( Collider2D other)
    {
        // Rockets and negative zones pass through coins without collecting them.
        if (other.gameObject.tag != "Rocket" && other.gameObject.tag != "NegativeZone")
        {
            if (TestGPGSMultiLogick.tgml.gameStart)
            {
                CoinUp();
            }
        }
    }

    public void CoinUp()
    {
        // The up flag limits each activation to one pickup, even if several colliders touch the
        // coin before it is disabled.
        if(!up)
        {
            if(TestGPGSMultiLogick.tgml.gameObject.GetComponent<GPGSMultiplayer>().thisHost)
            {
                TestGPGSMultiLogick.tgml.hostCoin++;
                CoinUpClient();

                // Both branches pass this coin's ID to the spawner object, but only the host calls
                // StartCoin.
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoinDead = identificationCoin;
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().StartCoin();
            }
            else
            {
                CoinUpClient();
                TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().identificationCoinDead = identificationCoin;
            }
            

            aS.Play();

            up = true;
        }
    }

    /// <summary>
    /// Also callable directly, bypassing the up flag, to hide and retire the coin without scoring
    /// or sound.
    /// </summary>
    public void CoinUpClient()
    {
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;

        StartCoroutine(End());
    }

    IEnumerator End()
    {
        // Deactivating the GameObject would stop its AudioSource, so the coin stays active but
        // hidden for 1.5 seconds to let the pickup sound play.
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
   
    }
}
