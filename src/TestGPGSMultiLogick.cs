/*
 * Runs one two-player networked match. Awake builds a locally controlled airplane and a
 * half-transparent mirror of the opponent from the chosen prefab. Start then asks the
 * GPGSMultiplayer component on the same object to connect. Once an opponent is found, the host
 * measures round-trip time and tells the client to start, so both begin together. During play
 * InputData gives each unreliable packet a 13-byte header, and ReceivedLogick drops stale packets
 * by sequence number before routing them by type byte. LateUpdate drives the clock, the coin
 * display, the 10-second silence timeout and the first-to-5-coins rule. Results are settled in
 * LogickEndGame, which acts once per started match and scores through Death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestGPGSMultiLogick : MonoBehaviour
{
    /// <summary>
    /// clone is the local player's airplane and clone2 the opponent's mirror; both are built in
    /// Awake and stay at (0,-20) with their control scripts disabled until StartGame moves them.
    /// </summary>
    [HideInInspector]
    public GameObject clone, clone2;

    /// <summary>
    /// Sequence number of the latest unreliable packet read; compared with lastNumberPackageInput
    /// so late or repeated packets are not processed twice.
    /// </summary>
    int numberPackageInput;
    int lastNumberPackageInput;
    /// <summary>
    /// Outgoing sequence counter, incremented before each unreliable send, so the first packet
    /// carries 1 and passes the receiver's initial lastNumberPackageInput of 0.
    /// </summary>
    int numberPackageOutput;

    AllInfoGamer allInfoGamer;
    GPGSMultiplayer gpgsM;

    float pongTime;
    int packagePingNumb;
    /// <summary>
    /// Holds 25 round-trip samples the host collects during start sync; packagePingNumb counts
    /// filled slots and ends the sync loop when it reaches 25.
    /// </summary>
    float[] allPingTime = new float[25];

    /// <summary>
    /// pingGame is read from offset 5 of each accepted packet and written out at offset 9 of every
    /// unreliable header; pongGame is local Time.time minus the float at offset 9 of the accepted
    /// packet.
    /// </summary>
    float pingGame;
    public float pongGame;
    /// <summary>
    /// Time of the last packet of either kind; once 10 seconds pass without one during play,
    /// LateUpdate ends the match with "dC".
    /// </summary>
    float LastTimeInputData;

    public bool gameStart;

    /// <summary>
    /// Coin counts are kept per role, not per device; LateUpdate, StopGameCoin and Death map them
    /// to this device or the opponent through gpgsM.thisHost.
    /// </summary>
    public byte hostCoin;
    public byte clientCoin;

    /// <summary>
    /// Set in Awake to the most recently awoken instance, giving other scripts static access.
    /// </summary>
    public static TestGPGSMultiLogick tgml;

    // //////////////////////////////////////////
    // OBJECT
    public GameObject InstObject;
    [HideInInspector]
    public GameObject cloneInstObject;


    // //////////////////////////////////////////////////////////////////////
    // IGRA
    public Text coinNumb0, coinNumb1;

    public Text timeGame, otherGamerName;

    public GameObject panelInfo;

    public GameObject panelGame;

    public Text panelInfoText;

    public GameObject buttonMenu;

    public GameObject buttonRestart;

    public Image player2Image;
    Sprite otherPlayerAvatar;

    public Text player2Name;

    public GameObject imageLoading;

    public GameObject panelEndGame;

    public Text panelEndGameText;

    public GameObject panelStart;

    /// <summary>
    /// Seconds since StartGame, recomputed each LateUpdate; minutes and secons are its split form,
    /// and Death builds the score from them.
    /// </summary>
    float timeLevel;
    public float timeStartGame;

    int minutes;
    int secons;

    public Text deadScore, deadTime, deadCoin, deadVS;

    public GameObject panelOpisanie;

    /// <summary>
    /// stopGame keeps StopGameCoin from firing again; endGameBool makes LogickEndGame act only
    /// once.
    /// </summary>
    bool stopGame;

    bool endGameBool;

    private void Awake()
    {
        tgml = this;

        allInfoGamer = AllInfoGamer.allInfoGame;

        // Local airplane: the spawner components and ControlPlayer are switched off,
        // ControlPlayerMultiplayer is added and given ControlPlayer's references, and only then is
        // ControlPlayer destroyed, so the references are read while it still exists.
        clone = Instantiate(allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].objectFly, new Vector2(0, -20), Quaternion.identity);
        
        clone.GetComponent<InstRocket_v1>().enabled = false;
        clone.GetComponent<InstCoin>().enabled = false;
        clone.GetComponent<InstDopFunction>().enabled = false;
        clone.GetComponent<ControlPlayer>().enabled = false;

        clone.AddComponent<ControlPlayerMultiplayer>();
        clone.GetComponent<ControlPlayerMultiplayer>().spriteObj = clone.GetComponent<ControlPlayer>().spriteObj;
        clone.GetComponent<ControlPlayerMultiplayer>().explosition = clone.GetComponent<ControlPlayer>().explosition;
        clone.GetComponent<ControlPlayerMultiplayer>().detonatorBomb = clone.GetComponent<ControlPlayer>().detonatorBomb;
        clone.GetComponent<ControlPlayerMultiplayer>().ShieldCircle = clone.GetComponent<ControlPlayer>().ShieldCircle;
        clone.GetComponent<ControlPlayerMultiplayer>().negativeZoneObj = clone.GetComponent<ControlPlayer>().negativeZoneObj;

        // The new controller stays disabled until StartGame, so the plane cannot be flown while
        // matchmaking runs.
        clone.GetComponent<ControlPlayerMultiplayer>().enabled = false;

        Destroy(clone.GetComponent<ControlPlayer>());
        clone.name = "Airplane";
        
        // The opponent mirror loses its Rigidbody2D and its sprite collider, so physics does not
        // move it and it does not collide locally; it gets OtherPlayerControlMultiplayer with the
        // same reference copy before ControlPlayer is destroyed.
        clone2 = Instantiate(allInfoGamer.flyInfo[allInfoGamer.thisSeansAirplane].objectFly, new Vector2(0, -20), Quaternion.identity);
        Destroy(clone2.GetComponent<Rigidbody2D>());
        clone2.GetComponent<InstRocket_v1>().enabled = false;
        clone2.GetComponent<InstCoin>().enabled = false;
        clone2.GetComponent<InstDopFunction>().enabled = false;
        clone2.GetComponent<ControlPlayer>().spriteObj.GetComponent<PolygonCollider2D>().enabled = false;
        clone2.GetComponent<ControlPlayer>().enabled = false;

        clone2.AddComponent<OtherPlayerControlMultiplayer>();
        clone2.GetComponent<OtherPlayerControlMultiplayer>().spriteObj = clone2.GetComponent<ControlPlayer>().spriteObj;
        clone2.GetComponent<OtherPlayerControlMultiplayer>().explosition = clone2.GetComponent<ControlPlayer>().explosition;
        clone2.GetComponent<OtherPlayerControlMultiplayer>().ShieldCircle = clone2.GetComponent<ControlPlayer>().ShieldCircle;
        clone2.GetComponent<OtherPlayerControlMultiplayer>().negativeZoneObj = clone2.GetComponent<ControlPlayer>().negativeZoneObj;

        clone2.GetComponent<OtherPlayerControlMultiplayer>().enabled = false;
        Destroy(clone2.GetComponent<ControlPlayer>());
        clone2.name = "Airplane2";
        // The sprite gets the "OtherPlayer" tag while the root is untagged, and alpha 0.5 draws it
        // half transparent.
        clone2.GetComponent<OtherPlayerControlMultiplayer>().spriteObj.tag = "OtherPlayer";
        clone2.GetComponent<OtherPlayerControlMultiplayer>().spriteObj.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        clone2.tag = "Untagged";

        // Only the host calls this object's Start methods in StartGame, while both sides pass it
        // type 1 packets in ReceivedLogick.
        cloneInstObject = Instantiate(InstObject, new Vector2(0, 0), Quaternion.identity);
    }

    private void Start()
    {
        panelInfoText.text = LocalizationText.allText.ReturnText(27);

        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelGame);
        
        gpgsM = this.gameObject.GetComponent<GPGSMultiplayer>();
        // The airplane index is cast to uint for ConnectGame; if MyManagerGPS reports no
        // connection, the failure view is shown at once.
        gpgsM.ConnectGame((uint)allInfoGamer.thisSeansAirplane);

        if (!MyManagerGPS.ReturnIsConnecting())
        {
            InfoConnect(false, "");
        }
    }

    /// <summary>
    /// With b true an opponent was found: the menu button hides, the opponent's name and avatar
    /// slot appear, and SyncStart runs. With b false the failure text and restart button show and
    /// the second player slot hides.
    /// </summary>
    public void InfoConnect(bool b, string name = "")
    {
        if (b)
        {
            buttonMenu.SetActive(false);
            panelInfoText.text = LocalizationText.allText.ReturnText(29);

            otherGamerName.text = name;
            player2Name.text = name;
            player2Name.gameObject.SetActive(true);
            player2Image.gameObject.SetActive(true);
            imageLoading.SetActive(false);

            GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelOpisanie);
            
            // Only the host drives the ping and start sequence; the client waits for the reliable
            // start packet in ReceivedLogickReliable.
            SyncStart(gpgsM.thisHost);

        }
        else
        {
            panelInfoText.text = LocalizationText.allText.ReturnText(30);
            buttonRestart.SetActive(true);
            imageLoading.SetActive(false);

            player2Name.gameObject.SetActive(false);
            player2Image.gameObject.SetActive(false);

            panelOpisanie.SetActive(true);
        }
    }

    void SyncStart(bool thisHost)
    {
        if (thisHost)
        {
            StartCoroutine(SyncStartIenum());
        }
    }

    /// <summary>
    /// Every 0.1 s of real time the host sends a type 0 packet carrying its own Time.time; the
    /// client echoes that float, and ReceivedLogick stores now minus the echo as one round trip.
    /// The loop runs until 25 replies are stored, however many requests that takes.
    /// </summary>
    IEnumerator SyncStartIenum()
    {
        float averagePing = 0;
        while (packagePingNumb < allPingTime.Length)
        {
            List<byte> _updateMessage = new List<byte>();
            _updateMessage.AddRange(BitConverter.GetBytes(Time.time));
            InputData(0, _updateMessage);
            yield return new WaitForSecondsRealtime(0.1f);
        }

        // Halving each round trip and averaging gives the one-way delay: 25 trips of 0.2 s each
        // add 0.1 s, 2.5 in all, and 2.5 / 25 = 0.1 s.
        for (int a = 0; a < allPingTime.Length; a++)
        {
            averagePing += allPingTime[a] / 2;
        }

        averagePing /= allPingTime.Length;
        Debug.Log("Srednee " + (int)(averagePing * 1000));

        // Sent reliably as [0, 115] with no header; ReceivedLogickReliable switches on data[0] ==
        // 0 and the client calls StartGame.
        List<byte> _update = new List<byte>();
        _update.Add(115);
        InputData(0, _update, true);

        // The host waits the measured one-way delay before starting, which is about when the start
        // packet reaches the client, so both sides begin near the same moment.
        StartCoroutine(StartHostGame(averagePing));
    }

    // THIS START ONLY HOST
    IEnumerator StartHostGame(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        StartGame();
    }

    // START GAME FOR ALL PLAYERES
    void StartGame()
    {
        // Reset here so the 10-second timeout counts from the start, not from the last sync
        // packet.
        LastTimeInputData = Time.time;
        MyManagerGPS.ActivateAchievements(AllAchievements.playAMultiplayerGame);

        // The host flies from x = -8 and the client from x = 8; each device places its own plane
        // in clone and the opponent in clone2, so both views agree on who is where.
        if (gpgsM.thisHost)
        {
            clone.transform.position = new Vector3(-8, 0, 0);
            clone2.transform.position = new Vector3(8, 0, 0);

            cloneInstObject.GetComponent<InstObjectMultiplayer>().StartCoin();
            cloneInstObject.GetComponent<InstObjectMultiplayer>().StartRocket();
            cloneInstObject.GetComponent<InstObjectMultiplayer>().StartAddDopFunction();
        }
        else
        {
            clone.transform.position = new Vector3(8, 0, 0);
            clone2.transform.position = new Vector3(-8, 0, 0);
        }

        clone.GetComponent<ControlPlayerMultiplayer>().enabled = true;
        clone2.GetComponent<OtherPlayerControlMultiplayer>().enabled = true;

        gameStart = true;

        timeStartGame = Time.timeSinceLevelLoad;

        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelInfo);
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelStart);
    }

    private void LateUpdate()
    {
        // Before the start only the loading spinner runs, turning 5 degrees per frame.
        if (!gameStart)
        {
            // LOAD IMAGE
            if (imageLoading.activeInHierarchy)
            {
                imageLoading.transform.Rotate(Vector3.forward * 5);
            }
        }
        else
        {
            //SIGNAL STOP GAME
            if (LastTimeInputData + 10 < Time.time)
            {
                // No packet of either kind for more than 10 seconds ends the match as "dC", which
                // also leaves the room.
                LogickEndGame("dC"); // GAME DESCONNECT
            }

            timeLevel = Time.timeSinceLevelLoad - timeStartGame;

            // The int cast truncates, so this holds, and the achievement call repeats, on every
            // frame while timeLevel is in [30, 31).
            if ((int)timeLevel == 30)
            {
                MyManagerGPS.ActivateAchievements(AllAchievements.fly30Seconds);
            }

            // Example: 75.4 s gives TotalMinutes 1.256, cast to 1, and Seconds 15, shown as
            // "1:15"; the format pads seconds, so 65 s shows "1:05".
            TimeSpan time = TimeSpan.FromSeconds(timeLevel);
            minutes = (int)time.TotalMinutes;
            secons = time.Seconds;

            timeGame.text = minutes.ToString() + ":" + String.Format("{0:00}", secons);
        }

        // coinNumb0 always shows this device's count and coinNumb1 the opponent's.
        if (gpgsM.thisHost)
        {
            coinNumb0.text = hostCoin + "";
            coinNumb1.text = clientCoin + "";
        }
        else
        {
            coinNumb1.text = hostCoin + "";
            coinNumb0.text = clientCoin + "";
        }

        StopGameCoin();

    }

    /// <summary>
    /// The first side to 5 coins decides: a host seeing hostCoin at 5 gets "yV", a client seeing it
    /// gets "yL". If both reach 5 on one frame both calls run, but LogickEndGame ignores the second
    /// because endGameBool is already set.
    /// </summary>
    void StopGameCoin()
    {
        if (!stopGame)
        {
            if (gpgsM.thisHost)
            {
                if (hostCoin >= 5)
                {
                    LogickEndGame("yV");
                    stopGame = true;
                }
                if (clientCoin >= 5)
                {
                    LogickEndGame("yL");
                    stopGame = true;
                }
            }
            else
            {
                if (hostCoin >= 5)
                {
                    LogickEndGame("yL");
                    stopGame = true;
                }
                if (clientCoin >= 5)
                {
                    LogickEndGame("yV");
                    stopGame = true;
                }
            }
        }
    }

    /// <summary>
    /// Unreliable layout is [type][int32 sequence][float Time.time][float pingGame][payload], so
    /// the payload starts at byte 13; reliable packets are [type][payload]. When gpgsM.connect is
    /// false nothing is sent, but the sequence number is still used up.
    /// </summary>
    public void InputData(byte typePackage, List<byte> bytes, bool reliable = false)
    {
        List<byte> _listbytes = new List<byte>();

        _listbytes.Add(typePackage);

        if (!reliable)
        {
            numberPackageOutput++;

            _listbytes.AddRange(BitConverter.GetBytes(numberPackageOutput));

            _listbytes.AddRange(BitConverter.GetBytes(Time.time));

            _listbytes.AddRange(BitConverter.GetBytes(pingGame));
        }

        _listbytes.AddRange(bytes);

        if (gpgsM.connect)
        {
            gpgsM.OnRealTimeMessageTransmitted(_listbytes.ToArray(), reliable);
        }
        
        // If the counter wraps past int.MaxValue to a negative value, it is set back to 0 after
        // that packet goes out.
        if (numberPackageOutput < 0)
        {
            numberPackageOutput = 0;
        }
    }

    /// <summary>
    /// Handles unreliable packets; anything shorter than the 13-byte header is ignored and does not
    /// refresh the timeout.
    /// </summary>
    public void ReceivedLogick(byte[] data)
    {
        if (data == null || data.Length < 13)
        {
            return;
        }

        LastTimeInputData = Time.time;

        byte whatDoing = data[0]; // TYPE PACKAGE

        numberPackageInput = BitConverter.ToInt32(data, 1); // Number Package

        // Only a higher sequence than the last accepted one is processed; older or repeated
        // packets still refresh LastTimeInputData but change nothing else.
        if (numberPackageInput > lastNumberPackageInput)
        {
            lastNumberPackageInput = numberPackageInput;

            pingGame = BitConverter.ToSingle(data, 5);
            pongGame = Time.time - BitConverter.ToSingle(data, 9);

            switch (whatDoing)
            {
                case 0:     // SYNC PING
                    // Ping packets need four more bytes at offset 13 for the carried time.
                    if (data.Length < 17)
                    {
                        break;
                    }
                    // On the host the float at 13 is its own send time returned by the client, so
                    // now minus it is a full round trip on one clock; samples beyond 25 are
                    // dropped. The client echoes that float unchanged in a new type 0 packet.
                    if (gpgsM.thisHost)
                    {
                        if (packagePingNumb < allPingTime.Length)
                        {
                            pongTime = Time.time - BitConverter.ToSingle(data, 13);
                            allPingTime[packagePingNumb] = pongTime;
                            packagePingNumb++;
                        }
                    }
                    else
                    {
                        List<byte> _listbytes = new List<byte>();
                        _listbytes.AddRange(BitConverter.GetBytes(BitConverter.ToSingle(data, 13)));
                        InputData(0, _listbytes);
                    }
                    break;
                case 1:     // INFO OTHER GAMER
                    // Game-state packets are ignored until StartGame has run; each handler gets
                    // the whole packet, header included.
                    if (gameStart)
                    {
                        clone2.GetComponent<OtherPlayerControlMultiplayer>().InputDataString(data);
                        cloneInstObject.GetComponent<InstObjectMultiplayer>().LogickPackageCoin(data);
                        cloneInstObject.GetComponent<InstObjectMultiplayer>().LogickPackageDopFunc(data);
                        cloneInstObject.GetComponent<InstObjectMultiplayer>().LogickPackageRocket(data);
                        cloneInstObject.GetComponent<InstObjectMultiplayer>().LogickPackageOtherRocket(data);
                    }
                    break;
                case 2:     // SIGNAL MY GAME OVER 
                    // A type 2 packet ends the match as "oR": this side wins, DeadThis runs on the
                    // mirror and the room is left.
                    LogickEndGame("oR");
                    break;
            }
        }
    }

    /// <summary>
    /// Reliable packets have no header, so only the type byte is required. Type 0 starts the client
    /// and is ignored on the host; type 1 carries an avatar URL as ASCII from byte 1 to the end.
    /// </summary>
    public void ReceivedLogickReliable(byte[] data)
    {
        if (data == null || data.Length < 1)
        {
            return;
        }

        LastTimeInputData = Time.time;

        byte whatDoing = data[0]; // TYPE PACKAGE

        switch (whatDoing)
        {
            case 0:     // SIGNAL START GAME
                if (!gpgsM.thisHost)
                {
                    StartGame();
                }
                break;
            case 1:     // IMAGE
                // A one-byte type 1 packet yields an empty string, which AvatarLoad skips.
                StartCoroutine(AvatarLoad(System.Text.Encoding.ASCII.GetString(data, 1, data.Length -1) ));
                break;
        }
    }

    /// <summary>
    /// Downloads the image into a 128x128 texture that LoadImageIntoTexture resizes to the image,
    /// so the sprite rect takes the texture's new size, with its pivot at the bottom-left corner.
    /// </summary>
    IEnumerator AvatarLoad(string url)
    {
        if (url != null && url != string.Empty)
        {
            Debug.Log(url);
            Texture2D tex = new Texture2D(128, 128);
            using (WWW www = new WWW(url))
            {
                yield return www;
                www.LoadImageIntoTexture(tex);
                otherPlayerAvatar = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0, 0));
                player2Image.sprite = otherPlayerAvatar;

                Debug.Log("IMAGE LOAD");
            }
        }
    }

    /// <summary>
    /// Leaves the room only if still connected, closes the game panel, then reloads
    /// "MultiplayerScene" once the window animation ends; ExitMenu does the same but loads "Menu".
    /// </summary>
    public void Restart()
    {
        if (MyManagerGPS.ReturnIsConnecting())
        {
            gpgsM.MyLeaveRoom();
        }
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelGame);
        StartCoroutine(PlayEndAnim("MultiplayerScene"));
    }

    public void ExitMenu()
    {
        if (MyManagerGPS.ReturnIsConnecting())
        {
            gpgsM.MyLeaveRoom();
        }
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelGame);
        StartCoroutine(PlayEndAnim("Menu"));
    }

    public void ExitGame()
    {
        LogickEndGame("iL"); // Поражение выход из игры
    }

    /// <summary>
    /// Polls every frame until ThisTimeAnim is false, so the scene switch does not cut the closing
    /// animation short; Single mode replaces the current scene.
    /// </summary>
    IEnumerator PlayEndAnim(string name)
    {
        while (GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ThisTimeAnim)
        {
            yield return true;
        }

        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    /// <summary>
    /// The local loss is recorded first as "yR", then type 2 packets go out every 0.1 s while
    /// gpgsM.connect stays true; since they are unreliable, repeating them raises the chance one
    /// arrives and gives the opponent its "oR" win.
    /// </summary>
    public void DestroyThisPlayer()
    {
        LogickEndGame("yR"); // Поражение
        StartCoroutine(DestroyPlayerIenum());
    }

    IEnumerator DestroyPlayerIenum()
    {
        while (gpgsM.connect) {
            List<byte> _update = new List<byte>();
            _update.Add(100);
            InputData(2, _update);
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    /// <summary>
    /// Acts only while a match runs and has not already ended; later calls just log. "pD", "yV" and
    /// "oR" show a win, "yL", "iL" and "yR" a loss, "dC" the disconnect screen. "dC", "iL", "oR"
    /// and unknown codes also leave the room.
    /// </summary>
    public void LogickEndGame(string endGame)
    {
        Debug.Log(hostCoin +" HOST coin");
        Debug.Log(clientCoin + " CLIENT coin");
        Debug.Log(endGame);

        if (!endGameBool && gameStart)
        {
            switch (endGame)
            {
                case "dC":
                    // DISCONNECT DEADTH
                        GameDisconnect();
                        gpgsM.MyLeaveRoom();
                    break;
                case "pD":
                    // PLAYER WIN
                        YouWin();
                    break;
                case "yV":
                    // WIN
                        YouWin();
                    break;
                case "yL":
                    // LOSE
                        YouLose();
                    break;
                case "iL":
                    // LOSE OF INTERUPT
                        YouLose();
                        gpgsM.MyLeaveRoom();
                    break;
                case "oR":
                    // WIN OF INTERUPT ENEMY
                        YouWin();
                        clone2.GetComponent<OtherPlayerControlMultiplayer>().DeadThis();
                        gpgsM.MyLeaveRoom();
                    break;
                case "yR":
                    // LOSE THIS LEAVE
                        YouLose();
                    break;
                default:
                        gpgsM.MyLeaveRoom();
                    break;
            }

            if (!endGameBool && !gameStart)
            {
                gpgsM.MyLeaveRoom();
                InfoConnect(false);
                buttonMenu.SetActive(true);
            }

            // Rockets are cleared on both lists, skipping objects that carry the tag but not the
            // matching script.
            GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");
            GameObject[] otherRockets = GameObject.FindGameObjectsWithTag("OtherRocket");
            for (int a = 0; a < rockets.Length; a++)
            {
                if (rockets[a].GetComponent<RocketMultiplayer>() != null)
                {
                    rockets[a].GetComponent<RocketMultiplayer>().DeadOfBomb(false);
                }
            }
            for (int a = 0; a < otherRockets.Length; a++)
            {
                if (otherRockets[a].GetComponent<OtherRocketMultiplayer>() != null)
                {
                    otherRockets[a].GetComponent<OtherRocketMultiplayer>().DeadVzriv();
                }
            }
            
            GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(panelStart);

            // gameStart false stops the clock and the timeout in LateUpdate; endGameBool true
            // blocks further endings and the pause handler.
            gameStart = false;
            endGameBool = true;
        }
    }

    void YouWin()
    {
        // Each win adds 1 to the win-count achievement before the result is scored.
        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.win50TimesInAMultiplayerGame, 1);

        panelEndGameText.text = LocalizationText.allText.ReturnText(31);
        Death(true);
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelEndGame);
    }

    void YouLose()
    {
        panelEndGameText.text = LocalizationText.allText.ReturnText(32);
        Death(false);
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelEndGame);
    }

    /// <summary>
    /// A disconnect scores as a non-win: no bonus and no leaderboard entry.
    /// </summary>
    void GameDisconnect()
    {
        panelEndGameText.text = LocalizationText.allText.ReturnText(33);
        Death(false);
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(panelEndGame);
    }
    
    /// <summary>
    /// Scores the match for this device from its own role's coins; coin and flight-time
    /// achievements grow whether the match is won or lost.
    /// </summary>
    public void Death(bool win)
    {
        byte thisCoin = 0;

        if (gpgsM.thisHost)
        {
            thisCoin = hostCoin;
        }
        else
        {
            thisCoin = clientCoin;
        }

        // Score is seconds flown plus 10 per coin, plus 50 on a win: 1:15 with 3 coins and a win
        // gives 75 + 30 + 50 = 155. Only a win saves it and submits it to the leaderboard.
        int scoreTime = minutes * 60 + secons;
        int scoreCoin = thisCoin * 10;

        int sumGame = scoreTime + scoreCoin;

        if (win)
        {
            sumGame += 50;
            deadTime.text = "+" + scoreTime;
            deadCoin.text = "+" + scoreCoin;
            deadScore.text = sumGame + "";
            deadVS.text = "+" + 50;
            AllInfoGamer.allInfoGame.SaveOptionsMultiplayer(sumGame);

            MyManagerGPS.LeaderBoardAddScore(sumGame, "YOUR_LEADERBOARD_ID_MULTIPLAYER");
        }

        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.collect100Coins, thisCoin);
        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.collect250Coins, thisCoin);
        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.collect500Coins, thisCoin);
        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.collect1000Coins, thisCoin);

        MyManagerGPS.ActivateAchievementsIncrementing(AllAchievements.toFly2Hours, scoreTime);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause");

        // Going to the background during play counts as quitting, a loss with "iL" that leaves the
        // room; before the start it leaves the room and shows the failure view. After the match
        // has ended nothing happens.
        if (pauseStatus && !endGameBool)
        {
            if (gameStart)
            {
                LogickEndGame("iL");
            }
            else
            {
                gpgsM.MyLeaveRoom();
                buttonMenu.SetActive(true);
                InfoConnect(false);
            }
        }
    }

    void OnGUI()
    {
    }
}

/// <summary>
/// Holds the ID strings passed to MyManagerGPS achievement calls; the match code uses
/// playAMultiplayerGame, fly30Seconds, toFly2Hours, win50TimesInAMultiplayerGame and
/// collect100Coins through collect1000Coins. The leaderboard ID in Death is a literal, not taken
/// from here.
/// </summary>
public class AllAchievements
{
	// ID того или иного Достижения или Лидерборда из файла <string> для его активации.
	// В методы передаются из этого класса !!!

	// В игре
	//---------------------------------------
	public const string firstDeath = "YOUR_ACHIEVEMENT_ID_FIRST_DEATH";
	//Погибни в первый раз

	public const string fly30Seconds = "YOUR_ACHIEVEMENT_ID_FLY_30_SECONDS";
	//Пролети 30 секунд

	public const string toFly2Hours = "YOUR_ACHIEVEMENT_ID_TO_FLY_2_HOURS";
	//Пролети 2 часа общего времени

	public const string collect25Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_25_COINS";
	//Подбери 25 монет

	public const string collect50Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_50_COINS";
	//Подбери 50 монет

	public const string collect100Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_100_COINS";
	//Подбери 100 монет

	public const string collect250Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_250_COINS";
	//Подбери 250 монет

	public const string collect500Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_500_COINS";
	//Подбери 500 монет

	public const string collect1000Coins = "YOUR_ACHIEVEMENT_ID_COLLECT_1000_COINS";
	//Подбери 1000 монет


	// В Магазие
	//---------------------------------------
	public const string buyAllAirplanes = "YOUR_ACHIEVEMENT_ID_BUY_ALL_AIRPLANES";
	//Купи все самолеты

	public const string destroy20Missiles = "YOUR_ACHIEVEMENT_ID_DESTROY_20_MISSILES";
	//Уничтожь 20 ракет

	public const string firstPurchase = "YOUR_ACHIEVEMENT_ID_FIRST_PURCHASE";
	//Первая покупка

	//Игра По сети
	//------------------------------------------
	public const string playAMultiplayerGame = "YOUR_ACHIEVEMENT_ID_PLAY_A_MULTIPLAYER_GAME";
	// Сыграй одну игру по сети

	public const string win50TimesInAMultiplayerGame = "YOUR_ACHIEVEMENT_ID_WIN_50_TIMES_MULTIPLAYER";
	//Выиграй 50 раз в одной игре по сети
}
