/*
 * Spawns rockets on the edge of a rectangle around this object from a pool of forty instances.
 * AddRocket places single rockets every 5.5 to 6.6 seconds. AddLineRocket sends periodic waves:
 * either five parallel rockets from one side or a burst of seven staggered ones. Both go through
 * InstRockerMethod, which takes the next inactive pooled rocket and sets its position, rotation
 * and type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstRocket_v1 : MonoBehaviour
{
    public GameObject rocket;
    float x, y;
    float levelTimer;
    GameObject[] rokets = new GameObject[40];
    int indexRocket;
    float timer = 1;
    float timerLine = 50; 
    // Start is called before the first frame update
    void Start()
    {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        x = mainCamera.GetComponent<SizeZone>().size.x * 2;
        y = mainCamera.GetComponent<SizeZone>().size.y * 2;
        for (int i = 0; i < rokets.Length; i++)
        {
            rokets[i] = Instantiate(rocket, new Vector2(0, 0), Quaternion.identity);
            rokets[i].SetActive(false);
        }

        timerLine = timerLine + Random.Range(0f, 11f);
        StartCoroutine(AddRocket());
        StartCoroutine(AddLineRocket());
    }

    IEnumerator AddRocket()
    {
        while (true)
        {
            yield return new WaitForSeconds(timer);
            levelTimer = Time.timeSinceLevelLoad;
            timer = Random.Range(5.5f, 6.6f);
            var rand2 = Random.Range(0, 2);
            // rand2 becomes -1 or 1 and picks the side; the next draw picks left/right edges or
            // top/bottom edges.
            if (rand2 == 0)
            {
                rand2 = -1;
            }
            float lastRand = 0;
            if(Random.Range(0,2) == 0)
            {
                lastRand = Random.Range(-y, y + .1f);
                InstRockerMethod(x * rand2 + transform.position.x, lastRand + transform.position.y, TypeRocketInst());
            }
            else
            {
                lastRand = Random.Range(-x, x + .1f);
                InstRockerMethod(lastRand + transform.position.x, y * rand2 + transform.position.y, TypeRocketInst());
            }
        }
    }

    IEnumerator AddLineRocket()
    {
        while (true)
        {
            yield return new WaitForSeconds(timerLine);
            levelTimer = Time.timeSinceLevelLoad;
            // Writing timer here changes the interval AddRocket uses after its current wait ends.
            timer = Random.Range(3f, 5.1f);
            var rand2 = Random.Range(0, 2);
            if (rand2 == 0)
            {
                rand2 = -1;
            }
            float lastRand = 0;
            if (Random.Range(0, 2) == 0)
            {
                float vectorNumber = 0;
                Vector3 difference = transform.position;
                float rotationZ = 0;
                for (int i = 0; i < 5; i++)
                {
                    lastRand = Random.Range(-y/2, (y + .1f) / 2);
                    // Only the first rocket's angle is computed, so all five share one heading.
                    // Subtracting 90 turns a rocket's local up to point from the first spawn point
                    // toward this object. For example, with rand2 1, x 20 and lastRand 0,
                    // difference is (-20, 0), atan2 gives 180, and the rocket is rotated 90.
                    if(vectorNumber == 0)
                    {
                        difference = transform.position - new Vector3(x * rand2 + transform.position.x, lastRand + transform.position.y, 0);
                        rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                        vectorNumber = rotationZ;
                    }
                    InstRockerMethod(x * rand2 + transform.position.x, lastRand + transform.position.y, 2, vectorNumber - 90);
                }
            }
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    // Each of the seven picks its own edge and position, but rand2 is fixed for
                    // the burst, so all come from the negative sides or all from the positive
                    // ones.
                    if (Random.Range(0, 2) == 0)
                    {
                        lastRand = Random.Range(-y, y + .1f);
                        InstRockerMethod(x * rand2 + transform.position.x, lastRand + transform.position.y, 3);
                    }
                    else
                    {
                        lastRand = Random.Range(-x, x + .1f);
                        InstRockerMethod(lastRand + transform.position.x, y * rand2 + transform.position.y, 3);
                    }
                    yield return new WaitForSeconds(0.4f);
                }
            }
            
            // Waves come 10 seconds sooner each time while the gap is over 15. For example, a
            // start of 57.3 becomes 47.3, 37.3, 27.3, 17.3 and then stays at 7.3.
            if(timerLine > 15)
            {
                timerLine = timerLine - 10;
            }
        }
    }

    /// <summary>
    /// Instantiate rocket obj
    /// </summary>
    public void InstRockerMethod(float posX, float posY, int thisTypeRocket, float thisAngle = 0)
    {
        // Walks forward from indexRocket, wrapping at forty, until it finds an inactive rocket.
        while (true)
        {
            if (rokets[indexRocket].activeInHierarchy == false)
            {
                break;
            }
            else
            {
                indexRocket++;
                if (indexRocket >= rokets.Length)
                {
                    indexRocket = 0;
                }
            }

        }
        // Position, rotation and typeRocker are all set before activation. The index then moves
        // past this slot, so the next search starts after it.
        rokets[indexRocket].transform.position = new Vector2(posX, posY);
        rokets[indexRocket].transform.rotation = Quaternion.AngleAxis(thisAngle, Vector3.forward);
        rokets[indexRocket].GetComponent<Rocket_v1>().typeRocker = thisTypeRocket;
        rokets[indexRocket].SetActive(true);
        indexRocket++;
        if (indexRocket >= rokets.Length)
        {
            indexRocket = 0;
        }
    }

    public int TypeRocketInst()
    {
        int typeRocket = 0;
        // Before 125 seconds, type 1 has chance levelTimer × 0.008 against a 0–1.1 draw, about 73%
        // at 100 seconds. After that, type 0 keeps 0.15/1.1 (about 14%) and type 1 gets the rest.
        if(levelTimer < 125f)
        {
            if (Random.Range(0f, 1.1f) < levelTimer * 0.008f)
            {
                typeRocket = 1;
            }
            else
            {
                typeRocket = 0;
            }
        }
        else
        {
            if (Random.Range(0f, 1.1f) < 0.15f)
            {
                typeRocket = 0;
            }
            else
            {
                typeRocket = 1;
            }
        }
        return typeRocket;
    }
}
