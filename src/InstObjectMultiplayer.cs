/*
 * Spawns and synchronises the pooled pickups and rockets of a two-player match: coins, one of
 * three special objects, the local player's rockets and faded copies of the opponent's rockets.
 * Start builds every pool once and deactivates it, after which objects are only repositioned and
 * toggled. On the host, timed coroutines choose positions and identifiers and activate objects.
 * Incoming packets go through the LogickPackage methods, which on a client mirror the host's
 * spawns and on the host detect pickups the client reported and restart the matching timer. Byte
 * and short identifiers, paired with "dead" counters for collected items, let each side tell a new
 * spawn from a collected one and ignore repeated packets.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System;

public class InstObjectMultiplayer : MonoBehaviour
{
    /// <summary>
    /// Its thisHost flag decides whether each method spawns by itself or follows incoming packets.
    /// </summary>
    private GPGSMultiplayer gpgsM;
    private TestGPGSMultiLogick tgml;

    public GameObject coin;
    public GameObject shield;
    public GameObject boost;
    public GameObject negativeZone;
    public GameObject rocket;
    /// <summary>
    /// Holds the last rocket spawn made on the host, filled in by InstRockerMethod; the constructor
    /// gives xORy 1 until then.
    /// </summary>
    public RocketInstPackage rIP = new RocketInstPackage(0, 0, 1, 0, 0);
    /// <summary>
    /// x and y are twice the camera's SizeZone size, set in Start. Rockets appear this far from the
    /// local player along the chosen axis, and AddRocket draws edge offsets from -y..y or -x..x.
    /// </summary>
    private float x;
    private float y;
    /// <summary>
    /// Two pooled coins are used in turn through indexCoin, so a new coin can be placed while the
    /// previous one is still active.
    /// </summary>
    private GameObject[] coins = new GameObject[2];
    [SerializeField]
    private GameObject[] instObj = new GameObject[3];
    /// <summary>
    /// There are ten pooled rockets for the local player and ten for the opponent's copies; a slot
    /// is reused only once it is inactive.
    /// </summary>
    private GameObject[] rokets = new GameObject[10];
    private GameObject[] otherRokets = new GameObject[10];
    public int indexCoin;
    public int indexRocket;
    public int indexOtherRocket;
    /// <summary>
    /// The first coin appears 2 seconds after StartCoin; AddCoin then sets this to 5 for every
    /// later coin.
    /// </summary>
    private float timerCoin = 2;
    private float timerRocket = 5;
    /// <summary>
    /// Seconds since the match began, updated only when AddRocket spawns and read by
    /// TypeRocketInst.
    /// </summary>
    private float levelTimer;
    /// <summary>
    /// Centre for the next coin and special-object search; only AddCoin moves it.
    /// </summary>
    Vector2 posLastCoin = new Vector2(0, 0);
    /// <summary>
    /// Counts rockets spawned; a client treats a packet id above this as a new rocket.
    /// </summary>
    private short identificationRocket;
    /// <summary>
    /// These hold the newest coin id and the newest collected coin id. A coin counts as taken once
    /// its id is at or below the dead value, and the dop-function pair below works the same way.
    /// </summary>
    public byte identificationCoin;
    public byte identificationCoinDead;
    public byte idDopFunction;
    public byte idDopFunctionDead;
    public byte typeNDop;
    /// <summary>
    /// Builds all pools once. Own-rocket copies lose the remote-rocket script. Opponent copies lose
    /// the local script and their collider, turn 30% opaque and get the OtherRocket tag so
    /// LogickPackageOtherRocket can find them.
    /// </summary>
    private void Start()
    {
        Camera cam = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        x = cam.GetComponent<SizeZone>().size.x * 2;
        y = cam.GetComponent<SizeZone>().size.y * 2;
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = Instantiate(coin, new Vector2(0, 0), Quaternion.identity);
            coins[i].GetComponent<CoinMultiplayerLogick>().enabled = true;
            coins[i].SetActive(false);
        }
        for (int i = 0; i < rokets.Length; i++)
        {
            rokets[i] = Instantiate(rocket, new Vector2(0, 0), Quaternion.identity);
            Destroy(rokets[i].GetComponent<OtherRocketMultiplayer>());
            rokets[i].SetActive(false);
            otherRokets[i] = Instantiate(rocket, new Vector2(0, 0), Quaternion.identity);
            Destroy(otherRokets[i].GetComponent<RocketMultiplayer>());
            otherRokets[i].GetComponent<OtherRocketMultiplayer>().spriteRocket.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
            Destroy(otherRokets[i].GetComponent<CapsuleCollider2D>());
            otherRokets[i].tag = "OtherRocket";
            otherRokets[i].SetActive(false);
        }
        instObj[0] = Instantiate(shield, transform.position, Quaternion.identity);
        instObj[0].SetActive(false);
        instObj[1] = Instantiate(boost, transform.position, Quaternion.identity);
        instObj[1].SetActive(false);
        instObj[2] = Instantiate(negativeZone, transform.position, Quaternion.identity);
        instObj[2].SetActive(false);
        gpgsM = cam.gameObject.GetComponent<GPGSMultiplayer>();
        tgml = TestGPGSMultiLogick.tgml;

    }

    /// <summary>
    /// Picks a point exactly radius away from lastPos, in a random quadrant, that is more than 15
    /// units from both players. A random 0–90° angle gives the offset sizes and two random signs
    /// choose the quadrant. The first miss mirrors the X offset; each later miss mirrors the Y
    /// offset and draws a new angle. Example: radius 30 and angle 0 give an offset of (±30, 0).
    /// </summary>
    private Vector2 PosSearch(float radius, Vector2 lastPos)
    {
        float alpa = UnityEngine.Random.Range(0f, 90f) * Mathf.Deg2Rad;
        float a = radius * Mathf.Cos(alpa);
        float b = radius * Mathf.Sin(alpa);

        float signA = UnityEngine.Random.Range(-1.0f, 1.0f);
        if (signA < 0)
        {
            signA = -1;
        }
        else
        {
            signA = 1;
        }
        float signB = UnityEngine.Random.Range(-1.0f, 1.0f);
        if (signB < 0)
        {
            signB = -1;
        }
        else
        {
            signB = 1;
        }
        bool coinEnable = false;
        int i = 0;
        Vector2 pos = new Vector2(0, 0);
        while (!coinEnable)
        {
            pos = new Vector2(a * signA + lastPos.x, b * signB + lastPos.y);
            float distPlayer1 = Vector2.Distance(pos, TestGPGSMultiLogick.tgml.clone.transform.position);
            float distPlayer2 = Vector2.Distance(pos, TestGPGSMultiLogick.tgml.clone2.transform.position);
            if (distPlayer1 > 15 && distPlayer2 > 15)
            {
                coinEnable = true;
            }
            else if (i == 0)
            {
                signA = -signA;
                i++;
            }
            else
            {
                signB = -signB;
                alpa = UnityEngine.Random.Range(0f, 90f) * Mathf.Deg2Rad;
                a = radius * Mathf.Cos(alpa);
                b = radius * Mathf.Sin(alpa);
            }
        }
        return pos;
    }

    public void StartAddDopFunction()
    {
        StartCoroutine(AddDopFunction());
    }

    /// <summary>
    /// Runs once per StartAddDopFunction call. After 30 seconds, and only on the host in a started
    /// game, it raises idDopFunction and shows type 0, 1 or 2, placed 30 units from the last coin.
    /// typeNDop keeps the chosen type.
    /// </summary>
    private IEnumerator AddDopFunction()
    {
        yield return new WaitForSeconds(30);
        if (tgml.gameStart)
        {
            if (gpgsM.thisHost)
            {
                idDopFunction++;
                Vector2 pos = PosSearch(30, posLastCoin);
                int typeN = UnityEngine.Random.Range(0, 3);
                typeNDop = (byte)typeN;
                InstDopFuncMethod(pos.x, pos.y, idDopFunction, (byte)typeN);
            }
        }
    }

    /// <summary>
    /// Shows the pooled object for typeN at the given point, tagged with the field idDopFunction,
    /// so callers set that field first. Nothing appears while a Shield or Boost tagged object is
    /// active or while the local Player already has an effect running.
    /// </summary>
    public void InstDopFuncMethod(float posX, float posY, byte IdCoin, byte typeN)
    {
        if (typeN < instObj.Length && GameObject.FindGameObjectsWithTag("Shield").Length <= 0 && GameObject.FindGameObjectsWithTag("Boost").Length <= 0 && !GameObject.FindWithTag("Player").GetComponent<ControlPlayerMultiplayer>().dopFunctionActive)
        {
            instObj[typeN].transform.position = new Vector2(posX, posY);
            instObj[typeN].GetComponent<DopFunctionMultiplayer>().identificationDopFunction = idDopFunction;
            instObj[typeN].SetActive(true);
        }
    }

    /// <summary>
    /// Byte 38 is the newest special-object id and 39 the newest collected id. Bytes 40 and 44 hold
    /// the X and Y floats and byte 48 holds the type.
    /// </summary>
    public void LogickPackageDopFunc(byte[] data)
    {
        byte dopFunctionID = data[38];
        byte dopFunctionIDDead = data[39];
        byte typeN = data[48];
        // On a client this follows the host. A visible object with the packet's id runs its pickup
        // once the dead id catches up. An object with another id is stale, so it is hidden and the
        // new one shown if still uncollected. Example: id 3 and dead 2 with nothing visible show
        // object 3; a later packet with id 3 and dead 3 runs its pickup.
        if (!gpgsM.thisHost)
        {
            idDopFunction = dopFunctionID;
            float posX = BitConverter.ToSingle(data, 40);
            float posY = BitConverter.ToSingle(data, 44);
            if (dopFunctionID > 0)
            {
                GameObject dopFunctionObject = null;
                GameObject shield = GameObject.FindGameObjectWithTag("Shield");
                GameObject boost = GameObject.FindGameObjectWithTag("Boost");
                GameObject negativeZone = GameObject.FindGameObjectWithTag("NegativeZoneDopFunction");
                // If several are active, the negative zone takes precedence over the boost and the
                // boost over the shield.
                if (shield != null)
                {
                    dopFunctionObject = shield;
                }
                if (boost != null)
                {
                    dopFunctionObject = boost;
                }
                if (negativeZone != null)
                {
                    dopFunctionObject = negativeZone;
                }
                if (dopFunctionObject != null)
                {
                    if (dopFunctionObject.GetComponent<DopFunctionMultiplayer>().identificationDopFunction == dopFunctionID)
                    {
                        if (dopFunctionIDDead >= dopFunctionID)
                        {
                            // Repeated packets carry the same dead id, so the pickup runs only
                            // once per collected object.
                            if (idDopFunctionDead != dopFunctionIDDead)
                            {
                                dopFunctionObject.GetComponent<DopFunctionMultiplayer>().DopFunctionUpClient();
                                idDopFunctionDead = dopFunctionIDDead;
                            }
                        }
                    }
                    else
                    {
                        dopFunctionObject.SetActive(false);
                        idDopFunctionDead = dopFunctionIDDead;
                        if (dopFunctionID > dopFunctionIDDead)
                        {
                            InstDopFuncMethod(posX, posY, dopFunctionID, typeN);
                        }
                    }
                }
                else
                {
                    if (dopFunctionID > dopFunctionIDDead)
                    {
                        InstDopFuncMethod(posX, posY, dopFunctionID, typeN);
                    }
                }
            }
        }
        else
        {
            // On the host, a dead id above its own means the client collected the object. The host
            // plays the pickup, counts it, and starts the 30 second timer for the next one through
            // the spawner on TestGPGSMultiLogick.tgml.cloneInstObject.
            if (dopFunctionID > 0)
            {
                GameObject dopFunctionObject = null;
                GameObject shield = GameObject.FindGameObjectWithTag("Shield");
                GameObject boost = GameObject.FindGameObjectWithTag("Boost");
                GameObject negativeZone = GameObject.FindGameObjectWithTag("NegativeZoneDopFunction");
                if (shield != null)
                {
                    dopFunctionObject = shield;
                }
                if (boost != null)
                {
                    dopFunctionObject = boost;
                }
                if (negativeZone != null)
                {
                    dopFunctionObject = negativeZone;
                }
                if (dopFunctionObject != null)
                {
                    if (dopFunctionIDDead > idDopFunctionDead)
                    {
                        dopFunctionObject.GetComponent<DopFunctionMultiplayer>().DopFunctionUpClient();
                        idDopFunctionDead++;
                        TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().StartAddDopFunction();
                    }
                }
            }
        }
    }

    public void StartCoin()
    {
        StartCoroutine(AddCoin());
    }

    /// <summary>
    /// Runs once per StartCoin call. Only the host in a started game creates the coin, placed 30
    /// units from the previous coin and more than 15 from both players.
    /// </summary>
    private IEnumerator AddCoin()
    {
        yield return new WaitForSeconds(timerCoin);
        if (tgml.gameStart)
        {
            if (gpgsM.thisHost)
            {
                timerCoin = 5;
                identificationCoin++;
                Vector2 pos = PosSearch(30, posLastCoin);
                posLastCoin = pos;
                InstCoinMethod(pos.x, pos.y, identificationCoin);
            }
        }
    }

    /// <summary>
    /// Before placing a coin, CoinUpClient is called on any object still tagged Coin. The next pool
    /// slot is then positioned, given the id and shown, and indexCoin moves on, alternating between
    /// 0 and 1.
    /// </summary>
    public void InstCoinMethod(float posX, float posY, byte IdCoin)
    {
        if (GameObject.FindWithTag("Coin") != null)
        {
            GameObject.FindWithTag("Coin").GetComponent<CoinMultiplayerLogick>().CoinUpClient();
        }
        coins[indexCoin].transform.position = new Vector2(posX, posY);
        coins[indexCoin].GetComponent<CoinMultiplayerLogick>().identificationCoin = IdCoin;
        coins[indexCoin].SetActive(true);
        NormalizedIndex();
    }

    /// <summary>
    /// Byte 26 is the newest coin id and 27 the newest collected id. Bytes 28 and 32 hold the
    /// position floats, and bytes 36 and 37 hold the host's and client's coin counts.
    /// </summary>
    public void LogickPackageCoin(byte[] data)
    {
        byte coinID = data[26];
        byte coinIDDead = data[27];
        // On a client this takes the host's scores and applies the same id and dead-id rules as
        // LogickPackageDopFunc, hiding a coin whose id no longer matches.
        if (!gpgsM.thisHost)
        {
            identificationCoin = coinID;
            float posX = BitConverter.ToSingle(data, 28);
            float posY = BitConverter.ToSingle(data, 32);
            TestGPGSMultiLogick.tgml.hostCoin = data[36];
            TestGPGSMultiLogick.tgml.clientCoin = data[37];
            if (coinID > 0)
            {
                GameObject[] coinObject = GameObject.FindGameObjectsWithTag("Coin");
                if (coinObject.Length > 0)
                {
                    if (coinObject[0].GetComponent<CoinMultiplayerLogick>().identificationCoin == coinID)
                    {
                        if (coinIDDead >= coinID)
                        {
                            if (identificationCoinDead != coinIDDead)
                            {
                                coinObject[0].GetComponent<CoinMultiplayerLogick>().CoinUpClient();
                                identificationCoinDead = coinIDDead;
                            }
                        }
                    }
                    else
                    {
                        coinObject[0].SetActive(false);
                        identificationCoinDead = coinIDDead;
                        if (coinID > coinIDDead)
                        {
                            InstCoinMethod(posX, posY, coinID);
                        }
                    }
                }
                else
                {
                    if (coinID > coinIDDead)
                    {
                        InstCoinMethod(posX, posY, coinID);
                    }
                }
            }
        }
        else
        {
            // On the host, a dead id above its own means the client took the coin. The host
            // credits clientCoin, plays the pickup, counts it and restarts the coin timer.
            if (coinID > 0)
            {
                GameObject[] coinObject = GameObject.FindGameObjectsWithTag("Coin");
                if (coinObject.Length > 0)
                {
                    if (coinIDDead > identificationCoinDead)
                    {
                        TestGPGSMultiLogick.tgml.clientCoin++;
                        coinObject[0].GetComponent<CoinMultiplayerLogick>().CoinUpClient();
                        identificationCoinDead++;
                        TestGPGSMultiLogick.tgml.cloneInstObject.GetComponent<InstObjectMultiplayer>().StartCoin();
                    }
                }
            }
        }
    }

    void NormalizedIndex()
    {
        indexCoin++;
        if (indexCoin >= coins.Length)
        {
            indexCoin = 0;
        }
    }

    public void StartRocket()
    {
        StartCoroutine(AddRocket());
    }

    /// <summary>
    /// Loops for the life of the coroutine. Each spawn picks a horizontal or vertical edge at
    /// random. The side is +1 or -1 depending on whether the local player is further right (or up)
    /// than the opponent, and the other coordinate is a random offset. Later waits are 6 to 7
    /// seconds; with no player or no started game it waits an extra 5.
    /// </summary>
    private IEnumerator AddRocket()
    {
        while (true)
        {
            yield return new WaitForSeconds(timerRocket);

            if (TestGPGSMultiLogick.tgml.clone != null && TestGPGSMultiLogick.tgml.gameStart)
            {
                levelTimer = Time.timeSinceLevelLoad - TestGPGSMultiLogick.tgml.timeStartGame;
                timerRocket = UnityEngine.Random.Range(6.0f, 7);
                // On a client the counter reaches the same value passed below, so
                // InstRockerMethod's newer-id test fails there and only the host spawns from this
                // loop.
                identificationRocket++;
                int side = 0;
                float edgePos = 0;
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    edgePos = UnityEngine.Random.Range(-y, y + 0.1f);
                    float myPosX = TestGPGSMultiLogick.tgml.clone.transform.position.x;
                    float enemyPosX = TestGPGSMultiLogick.tgml.clone2.transform.position.x;
                    if (myPosX > enemyPosX)
                    {
                        side = 1;
                    }
                    else
                    {
                        side = -1;
                    }

                    InstRockerMethod(side, edgePos, 0, TypeRocketInst(), identificationRocket);
                }
                else
                {
                    float myPosY = TestGPGSMultiLogick.tgml.clone.transform.position.y;
                    float enemyPosY = TestGPGSMultiLogick.tgml.clone2.transform.position.y;
                    if (myPosY > enemyPosY)
                    {
                        side = 1;
                    }
                    else
                    {
                        side = -1;
                    }

                    edgePos = UnityEngine.Random.Range(-x, x + 0.1f);
                    InstRockerMethod(edgePos, side, 1, TypeRocketInst(), identificationRocket);
                }
            }
            else
            {
                yield return new WaitForSeconds(5);
            }
        }
    }

    /// <summary>
    /// Runs only on a client. Bytes 49 and 53 are the X and Y values, 57 the axis flag, 58 the type
    /// and 59–60 the short id, matching the arguments the host gave InstRockerMethod.
    /// </summary>
    public void LogickPackageRocket(byte[] data)
    {
        if (!gpgsM.thisHost)
        {
            float x = BitConverter.ToSingle(data, 49);
            float y = BitConverter.ToSingle(data, 53);
            InstRockerMethod(x, y, data[57], data[58], BitConverter.ToInt16(data, 59));
        }
    }

    public void InstRockerMethod(float posX, float posY, byte xORy, byte thisTypeRocket, short numberRocket)
    {
        Debug.Log("INST ROCKET " + gpgsM.thisHost);
        if (!gpgsM.thisHost)
        {

            // Only ids newer than the local counter spawn, so repeated packets are ignored. The ±1
            // side value is negated on the client while the offset is kept.
            if (numberRocket > identificationRocket)
            {

                if (xORy == 0)
                {
                    posX = -posX;
                }
                else
                {
                    posY = -posY;
                }
                StartCoroutine(AddRocketIenum(posX, posY, xORy, thisTypeRocket, numberRocket, 0.001f));
                identificationRocket++;
            }
        }
        else
        {
            // The host records the spawn in rIP and spawns after 0.1 real seconds.
            rIP.posX = posX;
            rIP.posY = posY;
            rIP.xORy = xORy;
            rIP.typeRocket = thisTypeRocket;
            rIP.idRocket = numberRocket;
            StartCoroutine(AddRocketIenum(posX, posY, xORy, thisTypeRocket, numberRocket, 0.1f));
        }
    }

    /// <summary>
    /// Turns the side/offset pair into a world point around the local player. For xORy 0, X becomes
    /// x times the side and Y the offset; example: x 20, side -1, offset 3 and player at (5, 2)
    /// give (-15, 5). It then takes the first inactive slot from indexRocket onward, wrapping at
    /// 10, and leaves indexRocket just after it.
    /// </summary>
    public IEnumerator AddRocketIenum(float posX, float posY, byte xORy, byte thisTypeRocket, short numberRocket, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        if (xORy == 0)
        {
            posX = x * posX + tgml.clone.transform.position.x;
            posY += tgml.clone.transform.position.y;
        }
        else
        {
            posX += tgml.clone.transform.position.x;
            posY = y * posY + tgml.clone.transform.position.y;
        }
        while (true)
        {
            if (!rokets[indexRocket].activeInHierarchy)
            {
                break;
            }
            indexRocket++;
            if (indexRocket >= rokets.Length)
            {
                indexRocket = 0;
            }
        }
        rokets[indexRocket].transform.position = new Vector2(posX, posY);
        rokets[indexRocket].transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
        rokets[indexRocket].GetComponent<RocketMultiplayer>().typeRocker = thisTypeRocket;
        rokets[indexRocket].GetComponent<RocketMultiplayer>().identification = numberRocket;
        rokets[indexRocket].SetActive(true);
        indexRocket++;
        if (indexRocket >= rokets.Length)
        {
            indexRocket = 0;
        }
    }

    /// <summary>
    /// Returns type 1 with a chance that grows with levelTimer: a draw from 0 to 1.1 must fall
    /// under levelTimer × 0.008. At 50 seconds the bar is 0.4, about a 36% chance; from about 137.5
    /// seconds on it is practically certain.
    /// </summary>
    public byte TypeRocketInst()
    {
        int type = 0;
        if (UnityEngine.Random.Range(0, 1.1f) < levelTimer * 0.008f)
        {
            type = 1;
        }
        else
        {
            type = 0;
        }
        return (byte)type;
    }



    /// <summary>
    /// Byte 61 counts the opponent's rockets. Each 13-byte record from byte 62 holds a short id,
    /// type, AI char, X and Y floats and a rotation byte scaled to degrees (64 gives 90°). The loop
    /// also stops when a full record would run past the array.
    /// </summary>
    public void LogickPackageOtherRocket(byte[] data)
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("OtherRocket");
        byte numberRocket = data[61];
        if (numberRocket > 0)
        {
            int number = 0;
            for (int i = 0; i < numberRocket && 75 + number <= data.Length; i++)
            {
                Int16 id = BitConverter.ToInt16(data, 62 + number);
                byte thisTypeRocket = data[64 + number];
                char typeAI = (char)data[65 + number];
                Vector2 pos = new Vector2(BitConverter.ToSingle(data, 66 + number), BitConverter.ToSingle(data, 70 + number));
                float rotation = data[74 + number] * (360.0f / 256);
                // go is gathered before the loop, so a rocket added for an earlier record is not
                // matched by a later record with the same id.
                if (go.Length > 0)
                {
                    bool creatRock = true;
                    foreach (var item in go)
                    {
                        if (item.GetComponent<OtherRocketMultiplayer>().identification == id)
                        {
                            item.GetComponent<OtherRocketMultiplayer>().InputData(pos, rotation, typeAI);
                            creatRock = false;
                            break;
                        }
                    }
                    if (creatRock)
                    {
                        AddOtherRocket(pos, thisTypeRocket, id);
                    }
                }
                else
                {
                    AddOtherRocket(pos, thisTypeRocket, id);
                }
                number += 13;
            }
        }
    }
    /// <summary>
    /// Uses the same ring search as AddRocketIenum over the opponent pool; the stored id lets later
    /// packets update this copy.
    /// </summary>
    public void AddOtherRocket(Vector2 pos, int thisTypeRocket, int idRocket)
    {
        while (true)
        {
            if (!otherRokets[indexOtherRocket].activeInHierarchy)
            {
                break;
            }
            indexOtherRocket++;
            if (indexOtherRocket >= otherRokets.Length)
            {
                indexOtherRocket = 0;
            }
        }
        otherRokets[indexOtherRocket].transform.position = pos;
        otherRokets[indexOtherRocket].transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
        otherRokets[indexOtherRocket].GetComponent<OtherRocketMultiplayer>().typeRocker = thisTypeRocket;
        otherRokets[indexOtherRocket].GetComponent<OtherRocketMultiplayer>().identification = idRocket;
        otherRokets[indexOtherRocket].SetActive(true);
        indexOtherRocket++;
        if (indexOtherRocket >= otherRokets.Length)
        {
            indexOtherRocket = 0;
        }
    }
}

/// <summary>
/// Holds the values of the last host rocket spawn, in the order InstRockerMethod takes them.
/// </summary>
public class RocketInstPackage
{
    public float posX;
    public float posY;
    public byte xORy;
    public byte typeRocket;
    public short idRocket;
    public RocketInstPackage(float posX, float posY, byte xORy, byte typeRocket, Int16 idRocket)
    {
        this.posX = posX;
        this.posY = posY;
        this.xORy = xORy;
        this.typeRocket = typeRocket;
        this.idRocket = idRocket;
    }
}
