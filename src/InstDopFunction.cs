/*
 * Spawns one of three power-ups (shield, boost, negative zone) on the edge of a rectangle around
 * this object, using one pre-made inactive instance of each. The rectangle is sized like the coin
 * spawner's. The first spawn comes 20 to 29 seconds in and later ones every 30 to 40 seconds, but
 * only when no power-up is active and the player's dopFunctionActive is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstDopFunction : MonoBehaviour
{
    public GameObject shield;
    public GameObject boost;
    public GameObject negativeZone;
    float x, y;
    GameObject[] instObj = new GameObject[3];
    float timer = 20;
    // Start is called before the first frame update
    void Start()
    {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        x = mainCamera.GetComponent<SizeZone>().size.x * 2;
        float n = x - mainCamera.GetComponent<SizeZone>().size.x;
        y = mainCamera.GetComponent<SizeZone>().size.y + n;
        //0-shield, 1-boost, 2-negativeZone
        instObj[0] = Instantiate(shield, transform.position, Quaternion.identity); instObj[0].SetActive(false);
        instObj[1] = Instantiate(boost, transform.position, Quaternion.identity); instObj[1].SetActive(false);
        instObj[2] = Instantiate(negativeZone, transform.position, Quaternion.identity); instObj[2].SetActive(false);
        // Random.Range with ints excludes the upper bound, so this adds 0 to 9 seconds.
        timer = timer + Random.Range(0,10);
        StartCoroutine(AddDopFunction());
    }
    IEnumerator AddDopFunction()
    {
        while (true)
        {
            yield return new WaitForSeconds(timer);

            // The timer is reset before the check, so a skipped spawn still waits a full new
            // interval.
            timer = Random.Range(30f, 40f);
            if (GameObject.FindGameObjectsWithTag("Shield").Length <= 0 && GameObject.FindGameObjectsWithTag("Boost").Length <= 0 && GameObject.FindGameObjectsWithTag("NegativeZoneDopFunction").Length <= 0 && GameObject.FindWithTag("Player").GetComponent<ControlPlayer>().dopFunctionActive == false)
            {
                var rand2 = Random.Range(0, 2);
                var rand3 = Random.Range(0, 2);
                float typeOfLocation = 0;
                if (rand3 == 0)
                {
                    typeOfLocation = -1;
                }
                else
                {
                    typeOfLocation = 1;
                }
                float lastRand = 0;
                // Each kind has a single instance, so picking it again just moves that same
                // object.
                int typrDop = Random.Range(0, 3); // 0-shield, 1-boost, 2-negativeZone
                // Same edge choice as the coins: left/right at ±x with random y, or top/bottom at
                // ±y with random x.
                if (rand2 == 0)
                {
                    lastRand = Random.Range(-y, y + .1f);
                    instObj[typrDop].transform.position = new Vector2(x * typeOfLocation + transform.position.x, lastRand + transform.position.y);
                    instObj[typrDop].SetActive(true);
                }
                else
                {
                    lastRand = Random.Range(-x, x + .1f);
                    instObj[typrDop].transform.position = new Vector2(lastRand + transform.position.x, y * typeOfLocation + transform.position.y);
                    instObj[typrDop].SetActive(true);
                }
            }
        }
    }
}
