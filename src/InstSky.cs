/*
 * Keeps an endless cloud layer made of nine tiles of randomly placed cloud sprites in a
 * three-by-three grid. A tile that falls too far from the camera is moved to the opposite side.
 * One instance survives scene loads through the static thisManager; a later copy repositions the
 * survivor's tiles and then destroys itself. LateUpdate records each tile's offset from the camera
 * for ReloadSky, and DistanceToQuadrant does the wrapping every three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstSky : MonoBehaviour
{
    public Sprite[] clouds;
    private int poolSize = 9, cloudsInQuadrant = 30;
    private float x, y;
    public static InstSky thisManager;
    public Vector2 posCam;
    public Vector2[] pos;
    public List<GameObject> quadrants = new List<GameObject>();
    GameObject goCam;
    void Awake()
    {
        // This runs before the copy is registered or destroyed. Each surviving tile is placed at
        // minus its last camera offset, which is its last position relative to the camera,
        // measured from the origin.
        if(thisManager != null)
        {
            ReloadSky();
        }

        if (thisManager == null)
        {
            DontDestroyOnLoad(gameObject);
            thisManager = this;
        }
        else if (thisManager != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (thisManager == this)
        {
            CreatSky();
        }
    }


    private void CreatSky()
    {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        // Each tile spans ±x by ±y, three times the SizeZone size.
        x = mainCamera.GetComponent<SizeZone>().size.x * 3;
        y = mainCamera.GetComponent<SizeZone>().size.y * 3;
        for (int q = 0; q < poolSize; q++)
        {
            GameObject quadrant = new GameObject("quadrant" + q);
            for (int i = 0; i < cloudsInQuadrant; i++)
            {
                GameObject cloud = new GameObject("cloud");
                cloud.AddComponent<SpriteRenderer>().sprite = clouds[Random.Range(0, clouds.Length)];
                // Alpha runs from 0.1 to 1. Clouds under 0.75 get sorting order 1 and denser ones
                // get -1.
                cloud.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Random.Range(0.1f, 1f));
                if (cloud.gameObject.GetComponent<SpriteRenderer>().color.a < 0.75)
                {
                    cloud.GetComponent<SpriteRenderer>().sortingOrder = 1;
                }
                else
                {
                    cloud.GetComponent<SpriteRenderer>().sortingOrder = -1;
                }
                cloud.gameObject.transform.position = new Vector3(Random.Range(-x, x), Random.Range(-y, y), 0);
                float size = Random.Range(.5f, 2);
                // The integer range gives -1, 0 or 1, and 0 becomes 1, so a third of the clouds
                // are mirrored on x.
                var twist = Random.Range(-1, 2);
                if(twist == 0)
                {
                    twist = 1;
                }
                cloud.gameObject.transform.localScale = new Vector3(size * twist, size, 1);
                cloud.transform.parent = quadrant.transform;
            }
            quadrant.transform.parent = transform;
            quadrants.Add(quadrant);
        }
        int count = 0;
        // Tiles are 2x by 2y apart, so neighbours meet edge to edge. The index goes column by
        // column, so quadrants[4] sits at the centre.
        for (int x = -1; x < 2; x++)
        {
            for (int y = -1; y < 2; y++)
            {
                quadrants[count].gameObject.transform.position = new Vector2(this.x * x * 2, this.y * y * 2);
                count++;
            }
        }
        pos = new Vector2[quadrants.Count];
        InvokeRepeating("DistanceToQuadrant", 1f, 3f);
    }

    void ReloadSky()
    {
        for (int i = 0; i < thisManager.quadrants.Count; i++)
        {
            thisManager.quadrants[i].transform.position = new Vector2(-thisManager.pos[i].x, -thisManager.pos[i].y);
        }
    }

    private void LateUpdate()
    {
        for (int q = 0; q < thisManager.quadrants.Count; q++)
        {
            goCam = GameObject.FindWithTag("MainCamera");
            posCam = new Vector2(goCam.transform.position.x, goCam.transform.position.y);
            // pos is indexed like quadrants and holds camera position minus tile position.
            pos[q] = new Vector2(posCam.x - quadrants[q].transform.position.x, posCam.y - quadrants[q].transform.position.y);
        }
    }

    private void DistanceToQuadrant()
    {
        goCam = GameObject.FindWithTag("MainCamera");
        int q = 0;
        // These loops only step q through the nine tiles.
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                float xLen = 0, yLen = 0;
                bool isXMore = false, isYMore = false;
                float xCamPos = goCam.transform.position.x, xQuadrantPos = quadrants[q].gameObject.transform.position.x;
                if (xCamPos > xQuadrantPos)
                {
                    xLen = xCamPos - xQuadrantPos;
                    isXMore = false;
                }
                else
                {
                    xLen = xQuadrantPos - xCamPos;
                    isXMore = true;
                }
                float yCamPos = goCam.transform.position.y, yQuadrantPos = quadrants[q].gameObject.transform.position.y;
                if (yCamPos > yQuadrantPos)
                {
                    yLen = yCamPos - yQuadrantPos;
                    isYMore = false;
                }
                else
                {
                    yLen = yQuadrantPos - yCamPos;
                    isYMore = true;
                }
                // The grid is 6x wide, so a tile more than 3x from the camera jumps 6x toward the
                // camera's side. For example, with x 30, a tile at -60 and the camera at 35 are 95
                // apart (more than 90), so the tile moves to 120.
                if (xLen > x*3)
                {
                    if (isXMore == false)
                    {
                        quadrants[q].transform.position = new Vector2(xQuadrantPos + x*6, yQuadrantPos);
                    }
                    else
                    {
                        quadrants[q].transform.position = new Vector2(xQuadrantPos - x*6, yQuadrantPos);
                    }
                }
                if (yLen > y*3)
                {
                    if (isYMore == false)
                    {
                        quadrants[q].transform.position = new Vector2(quadrants[q].transform.position.x, yQuadrantPos + y*6);
                    }
                    else
                    {
                        quadrants[q].transform.position = new Vector2(quadrants[q].transform.position.x, yQuadrantPos - y*6);
                    }
                }
                q++;
            }
        }
    }
}
