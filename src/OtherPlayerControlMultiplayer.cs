/*
 * Shows the opponent's player from network packets. Each packet sets a target position, rotation
 * and sprite facing, and the object eases from where it stood to that target over 0.1 seconds.
 * Between packets it keeps turning and moving forward on its own, using the last reported turn
 * state and speed boost, so motion stays continuous when packets are late. The packet's effect
 * letter switches the shield and negative-zone visuals.
 */
using System;
using UnityEngine;

public class OtherPlayerControlMultiplayer : MonoBehaviour
{
    public GameObject spriteObj;
    /// <summary>
    /// Base forward speed; Update adds the packet's boost and scales the sum by the global
    /// allSpeed.
    /// </summary>
    private float speed = 4;
    private float turnSpeed = 2;
    public InfoPlayer infP = new InfoPlayer();
    private float startTime;

    public GameObject[] explosition;

    public GameObject ShieldCircle;
    public GameObject negativeZoneObj;
    void Start()
    {
        infP.lastPos = new Vector2(0, 0);
        infP.pos = new Vector2(0, 0);
        turnSpeed = turnSpeed * AllInfoGamer.allInfoGame.turnSpeed;
    }

    /// <summary>
    /// Bytes 13 and 17 are position floats, 21 the speed boost and 22 the effect letter. Bytes 23
    /// and 24 are rotations in 1/256 turns (128 is 180°), and 25 is the turn state.
    /// </summary>
    public void InputDataString(byte[] data)
    {
        Vector2 thisPos = new Vector2(BitConverter.ToSingle(data, 13), BitConverter.ToSingle(data, 17));
        float speedBoost = data[21];
        char dopFunction = (char)data[22];
        float rotation = data[23] * (360.0f / 256);
        float localRotation = data[24] * (360.0f / 256);
        byte rotationR = data[25];
        InputData(thisPos,speedBoost,dopFunction, rotation, localRotation, rotationR);
    }

    /// <summary>
    /// Starts a new 0.1 second blend from the current transform rather than the previous target, so
    /// drift from extrapolation is eased out.
    /// </summary>
    private void InputData(Vector2 thisPos, float speedBoost, char dopFunction, float thisRos, float thisLocalRot, byte thisRr)
    {
        infP.lastPos = transform.position;
        infP.lastRot = transform.rotation;
        infP.pos = thisPos;
        infP.rot = Quaternion.Euler(0, 0, thisRos);

        infP.lastLocalRot = spriteObj.transform.localRotation;
        infP.localRot = Quaternion.Euler(0, thisLocalRot, 0);
        infP.Rr = thisRr;
        infP.speedBoost = speedBoost;
        infP.dopFunction = dopFunction;
        startTime = Time.time;
        DopFunctionInd();
    }

    /// <summary>
    /// lerpVal is the fraction of the 0.1 second blend; at 0.05 s it is 0.5. Past 1 the object
    /// extrapolates: Rr 1 turns left, 2 turns right, then it moves forward. A zero value, as when a
    /// packet arrived earlier in the same frame, extrapolates and moves the blend start to the
    /// current pose.
    /// </summary>
    private void Update()
    {

        float lerpVal = (Time.time - startTime) / 0.1f;
        if (lerpVal != 0)
        {
            if (lerpVal <= 1)
            {
                transform.position = Vector3.Lerp(infP.lastPos, infP.pos, lerpVal);
                transform.rotation = Quaternion.Slerp(infP.lastRot, infP.rot, lerpVal);

                spriteObj.transform.localRotation = Quaternion.Slerp(infP.lastLocalRot, infP.localRot, lerpVal);
            }
            else
            {

                if (infP.Rr == 1)
                {
                    LeftRotation(transform);
                }
                if (infP.Rr == 2)
                {
                    RightRotation(transform);
                }
                transform.Translate(Vector2.up * Time.deltaTime * ((speed + infP.speedBoost) * AllInfoGamer.allInfoGame.allSpeed));
            }
        }
        else
        {
            if (infP.Rr == 1)
            {
                LeftRotation(transform);
            }
            if (infP.Rr == 2)
            {
                RightRotation(transform);
            }
            transform.Translate(Vector2.up * Time.deltaTime * ((speed + infP.speedBoost) * AllInfoGamer.allInfoGame.allSpeed));
            infP.lastPos = transform.position;
            infP.lastRot = transform.rotation;
        }
    }
    /// <summary>
    /// The explosion particles are detached before the object is destroyed so they keep playing.
    /// </summary>
    public void DeadThis()
    {
        spriteObj.SetActive(false);
        for (int i = 0; i < explosition.Length; i++)
        {
            explosition[i].SetActive(true);
            explosition[i].GetComponent<ParticleSystem>().Play();
            explosition[i].transform.SetParent(null);
        }
        Destroy(gameObject);


    }
    /// <summary>
    /// 'a' hides both effects, 'b' shows the shield and 'c' the negative zone; any other letter
    /// leaves them as they are.
    /// </summary>
    public void DopFunctionInd()
    {
        switch (infP.dopFunction)
        {
            case 'a':
                ShieldCircle.SetActive(false);
                negativeZoneObj.SetActive(false);
                break;
            case 'b':
                ShieldCircle.SetActive(true);
                negativeZoneObj.SetActive(false);
                break;
            case 'c':
                ShieldCircle.SetActive(false);
                negativeZoneObj.SetActive(true);
                break;
        }
    }
  
    /// <summary>
    /// Each frame blends toward a rotation 90° further round, so the target moves with the object
    /// and it turns steadily. With a turnSpeed of 2 at 60 fps, each step covers about 3% of the
    /// gap.
    /// </summary>
    public void LeftRotation(Transform transf)
    {
        transf.rotation = Quaternion.Lerp(transf.rotation,
    Quaternion.AngleAxis(
        transf.rotation.eulerAngles.z + 90,
        Vector3.forward), Time.deltaTime * (turnSpeed - 0.113f));
    }

    public void RightRotation(Transform transf)
    {
        transf.rotation = Quaternion.Lerp(transf.rotation,
    Quaternion.AngleAxis(
        transf.rotation.eulerAngles.z - 90,
        Vector3.forward), Time.deltaTime * (turnSpeed - 0.113f));
    }
}
/// <summary>
/// Target and previous pose used by the 0.1 second blend, plus the turn state, boost and effect
/// letter for extrapolation.
/// </summary>
public class InfoPlayer
{
    public Vector2 pos;
    public Vector2 lastPos;
    public Quaternion rot;
    public Quaternion lastRot;
    public float speedBoost;
    public char dopFunction;
    public Quaternion localRot;
    public Quaternion lastLocalRot;
    public byte Rr;
}
