/*
 * Spawns coins at random points on the edge of a rectangle around this object, reusing a pool of
 * five inactive instances. Start sizes the rectangle from the camera's SizeZone and starts
 * AddCoin. Every two to three seconds, and only when no coin is active, AddCoin places one coin or
 * a four-coin group. TypeCoinInst picks the group more often as the level goes on, and
 * NormalizedIndex cycles the pool slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstCoin : MonoBehaviour
{
    public GameObject coin;
    float x, y;
    float levelTimer;
    GameObject[] coins = new GameObject[5];
    int indexCoin;
    float timer = 1;
    // Start is called before the first frame update
    void Start()
    {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        // The half-width is twice the SizeZone x, and the half-height gets the same extra amount;
        // size (10, 6) gives x 20 and y 16.
        x = mainCamera.GetComponent<SizeZone>().size.x * 2;
        float n = x - mainCamera.GetComponent<SizeZone>().size.x;
        y = mainCamera.GetComponent<SizeZone>().size.y + n;

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = Instantiate(coin, transform.position, Quaternion.identity);
            coins[i].SetActive(false);
        }
        StartCoroutine(AddCoin());
    }

    IEnumerator AddCoin()
    {
        while (true)
        {
            // The first wait is the initial one second; later waits use the two-to-three-second
            // value picked below.
            yield return new WaitForSeconds(timer);
            levelTimer = Time.timeSinceLevelLoad;
            timer = Random.Range(2f, 3f);
            // FindGameObjectsWithTag finds only active objects, so a new spawn waits until every
            // coin is gone.
            if(GameObject.FindGameObjectsWithTag("Coin").Length <= 0)
            {
                var rand2 = Random.Range(0, 2);
                var rand3 = Random.Range(0, 2);
                float lastRand3 = 0;
                if (rand3 == 0)
                {
                    lastRand3 = -1;
                }
                else
                {
                    lastRand3 = 1;
                }
                float lastRand = 0f;
                // rand2 chooses the left/right edges (fixed x, random y) or the top/bottom edges
                // (fixed y, random x); lastRand3 chooses which side.
                if (rand2 == 0)
                {
                    lastRand = Random.Range(-y, y + .1f);
                    InstCoinMethod(x * lastRand3 + transform.position.x, lastRand + transform.position.y);
                }
                else
                {
                    lastRand = Random.Range(-x, x + .1f);
                    InstCoinMethod(lastRand + transform.position.x, y * lastRand3 + transform.position.y);
                }
            }
        }            
    }

    /// <summary>
    /// Instantiate coin obj
    /// </summary>
    public void InstCoinMethod(float posX, float posY)
    {
        int typeCoin = TypeCoinInst();
        if (typeCoin == 0)
        {
            coins[indexCoin].transform.position = new Vector2(posX, posY); coins[indexCoin].SetActive(true);
            NormalizedIndex();
        }
        else
        {
            // The group is four coins at offsets (+1,0), (0,+1), (-1,0) and (0,-1): a diamond with
            // no centre coin.
            float typeOfLocation = 1f;
            for (int i = 0; i < 2; i++)
            {
                coins[indexCoin].transform.position = new Vector2(posX + typeOfLocation, posY); coins[indexCoin].SetActive(true);
                NormalizedIndex();
                coins[indexCoin].transform.position = new Vector2(posX, posY + typeOfLocation); coins[indexCoin].SetActive(true);
                NormalizedIndex();
                typeOfLocation = -typeOfLocation;
            }

        }

    }

    public int TypeCoinInst()
    {
        int typeCoin = 0;
        // The group chance is levelTimer × 0.003 against a 0–1.1 draw. At 50 seconds that is about
        // 14%; from 100 seconds on it stays at 0.3/1.1, about 27%.
        if(levelTimer < 100)
        {
            if (Random.Range(0f, 1.1f) < levelTimer * 0.003f)
            {
                typeCoin = 1;
            }
            else
            {
                typeCoin = 0;
            }
        }
        else
        {
            if (Random.Range(0f, 1.1f) < 0.3f)
            {
                typeCoin = 1;
            }
            else
            {
                typeCoin = 0;
            }
        }
        return typeCoin;
    }

    private void NormalizedIndex()
    {
        indexCoin++;
        if (indexCoin >= coins.Length)
        {
            indexCoin = 0;
        }
    }
}
