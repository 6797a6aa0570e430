/*
 * Only the first instance survives scene loads: its Awake loads progress, reads the quest pools
 * from the Quests resource, applies the first plane's speeds and hooks the quest badge refresh to
 * every scene load, while later copies destroy themselves. Every progress change ends in
 * SaveOptions(bool), which writes the JSON locally and passes the same string to
 * MyManagerGPS.SaveCloud. Flight events reach the three TestClass quests through the Canvas's
 * QuestionLogickAndHUDManager. TimerMethod relies on timeSec already holding network milliseconds
 * from LoadTime, since NewQuestions compares its day with the day of the last quest draw.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

/*
 * Keeps one persistent instance holding the player's saved progress (gameInfo, stored in
 * PlayerPrefs as JSON), the planes set on the scene's object, the quest pools and the network time.
 * Other scripts reach it through the static allInfoGame.
 */
public class AllInfoGamer : MonoBehaviour {
    public enum QuestionNameFuction { rocketCollision, rocketCollisionShield, coinSelect, shieldSelect, boostSelect, timeFly }
    public enum QuestionNameFuctionActive { shieldActive, boostActive, none }

    /// <summary>
    /// Set by the first instance to run Awake; the object it points to is kept across scenes by
    /// DontDestroyOnLoad.
    /// </summary>
    public static AllInfoGamer allInfoGame;

    public FlyInfo[] flyInfo;
    /// <summary>
    /// Index into flyInfo of the selected plane, kept within 0..flyInfo.Length-1 by
    /// ButtonSelectAirplane.
    /// </summary>
    public int thisSeansAirplane;
    /// <summary>
    /// Copied from the selected flyInfo entry; ControlPlayer multiplies its velocity and turn rate
    /// by these.
    /// </summary>
    public float allSpeed = 1;
    public float turnSpeed = 1;

    public GameInfo gameInfo;
    /// <summary>
    /// Durations in seconds used only when a brand-new gameInfo is created; existing saves keep
    /// their own tShield, tBoost and tNegZon.
    /// </summary>
    public int startTimeShield = 5;
    public int startTimeBoost = 5;
    public int startTimeNegativeZone = 5;

    public AllQuestion allQuestion;

    /// <summary>
    /// Rockets absorbed by the shield this flight; reset in HUDGameStats.Start and compared with 20
    /// in ControlPlayer.DeathGamer.
    /// </summary>
    public int deadRocket;
    /// <summary>
    /// Coins picked up this flight; reset in HUDGameStats.Start and added to gameInfo.coin only by
    /// the flight-result branch of SaveOptions(int, bool).
    /// </summary>
    public int thisSeanseCoins;

    //Сетевое время, мс с 1970
    public double timeSec;
    /// <summary>
    /// Set when LoadTime gets an error from both time services; cleared at the start of every
    /// LoadTime.
    /// </summary>
    public bool errorLoad;
    public string urlTimeYandex;
    public string urlTimeWorldClockApi;

    private string nameHash = "GameInfo";
    /// <summary>
    /// Kept so TimerMethod can stop the previous Timer and leave one ticking.
    /// </summary>
    private Coroutine timerCoroutine;
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    private void Awake() {
        // gameInfo has to be loaded before the sceneLoaded handler below, because that handler
        // reads gameInfo.questIn; ButtonSelectAirplane(0) moves nowhere and just copies the
        // current plane's speeds.
        if (allInfoGame == null) {
            DontDestroyOnLoad(this.gameObject);
            allInfoGame = this;
            LoadOptions();
            allQuestion = JsonUtility.FromJson<AllQuestion>(Resources.Load("Quests").ToString());
            ButtonSelectAirplane(0);
            SceneManager.sceneLoaded += (scene, mode) => VizionInfoQuestion(gameInfo.questIn.open);
            if (PlayerPrefs.GetString("connectGPGS") == "1") MyManagerGPS.ConnectGPS();
        } else if (allInfoGame != this) {
            Destroy(this.gameObject);
        }
    }

    //Загрузка прогресса
    public void LoadOptions() {
        // A new save gets the starting durations and plane 0 in opAir as owned, and is written at
        // once so the key exists on the next launch.
        if (PlayerPrefs.HasKey(nameHash)) {
            gameInfo = JsonUtility.FromJson<GameInfo>(PlayerPrefs.GetString(nameHash));
        } else {
            gameInfo = new GameInfo();
            gameInfo.tShield = startTimeShield;
            gameInfo.tBoost = startTimeBoost;
            gameInfo.tNegZon = startTimeNegativeZone;
            gameInfo.opAir.Add(0);
            SaveOptions(true);
        }
    }

    //Сохранение прогресса
    public void SaveOptions(bool b) {
        string json = JsonUtility.ToJson(gameInfo, true);
        PlayerPrefs.SetString(nameHash, json);
        PlayerPrefs.Save();
        MyManagerGPS.SaveCloud(json);
    }

    //true - добавить монеты, false - итог полёта
    public void SaveOptions(int numb, bool b) {
        if (b) {
            gameInfo.coin += numb;
        } else {
            gameInfo.coin += thisSeanseCoins;
            if (gameInfo.yBS < numb) { gameInfo.yBS = numb; }
            MyManagerGPS.LeaderBoardAddScore(numb, "YOUR_LEADERBOARD_ID");
        }
        SaveOptions(true);
    }

    public void SaveOptionsMultiplayer(int score) {
        if (gameInfo.yBS < score) { gameInfo.yBS = score; }
        SaveOptions(true);
    }

    //Покупка выбранного самолёта
    public void SaveOptionsMagazine() {
        // Subtracts the selected plane's goldFly and appends its index to opAir; deciding whether
        // the purchase is allowed is left to the caller.
        gameInfo.coin -= flyInfo[thisSeansAirplane].goldFly;
        gameInfo.opAir.Add(thisSeansAirplane);
        SaveOptions(true);
    }

    /// <summary>
    /// Adds one second to the named ability's duration; a type matching no case changes only the
    /// coin balance.
    /// </summary>
    public void SaveLvlUpDopFunction(int coin, string type) {
        gameInfo.coin -= coin;
        switch (type) {
            case "shield":
                gameInfo.tShield++;
                break;
            case "boost":
                gameInfo.tBoost++;
                break;
            case "negativeZone":
                gameInfo.tNegZon++;
                break;
        }
        SaveOptions(true);
    }

    /// <summary>
    /// numb is a step, not an index: -1 or +1 moves through flyInfo, clamped at both ends, so index
    /// 0 with -1 stays 0.
    /// </summary>
    public void ButtonSelectAirplane(int numb) {
        thisSeansAirplane += numb;
        if (thisSeansAirplane < 0) { thisSeansAirplane = 0; }
        if (thisSeansAirplane > flyInfo.Length - 1) { thisSeansAirplane = flyInfo.Length - 1; }
        allSpeed = flyInfo[thisSeansAirplane].speedFly;
        turnSpeed = flyInfo[thisSeansAirplane].turnSpeed;
    }

    public void ThisSeanseCoinMethod(int n) {
        thisSeanseCoins += n;
    }

    public int ThisSeanseCoinMethodReturn() {
        return thisSeanseCoins;
    }

    //Передача событий полёта заданиям сцены
    public void Statistic(QuestionNameFuction qnf) {
        QuestionLogickAndHUDManager manager = SceneQuestionManager();
        if (manager != null) { manager.Statistic(qnf); }
    }

    public void StatisticActive(QuestionNameFuctionActive qnfa, bool b) {
        QuestionLogickAndHUDManager manager = SceneQuestionManager();
        if (manager != null) { manager.StatisticActive(qnfa, b); }
    }

    /// <summary>
    /// Looked up on every call, so it finds the Canvas of whatever scene is loaded; with no Canvas
    /// the event is dropped.
    /// </summary>
    private QuestionLogickAndHUDManager SceneQuestionManager() {
        GameObject canvas = GameObject.Find("Canvas");
        return canvas == null ? null : canvas.GetComponent<QuestionLogickAndHUDManager>();
    }

    //Задания, которые не multi, начинают полёт с нуля
    public void MultiSeanceReload() {
        // Non-multi quests lose sN and sLN so their count restarts each flight; multi quests keep
        // accumulating.
        foreach (TestClass t in gameInfo.questIn.testClass) {
            if (!t.multi) {
                t.sN = 0;
                t.sLN = 0;
            }
        }
    }

    //Метка на кнопке заданий: доска не открыта или награда не забрана
    public void VizionInfoQuestion(bool open) {
        GameObject button = GameObject.Find("ButtonQuestion");
        if (button == null) { return; }
        int count = 0;
        // Before the board is opened all three slots count; afterwards a slot counts when
        // completed (coQue) with its reward not taken (aRe). E.g. open, coQue {true,true,false},
        // aRe {true,false,false} gives 1.
        for (int i = 0; i < 3; i++) {
            if (!open || (gameInfo.questIn.coQue[i] && !gameInfo.questIn.aRe[i])) { count++; }
        }
        button.GetComponent<ButtonQuestion>().infoVizionQuestion.SetActive(count > 0);
        button.GetComponent<ButtonQuestion>().infoTextVizionQuestion.text = count.ToString();
    }

    //Сетевое время: первый сервис, при ошибке второй
    public IEnumerator LoadTime() {
        // The first service's time field is already in milliseconds; the fallback's FILETIME (100
        // ns ticks since 1601) is converted to UTC and then to milliseconds since 1970, so timeSec
        // has one unit either way.
        errorLoad = false;
        using (WWW www = new WWW(urlTimeYandex)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                timeSec = JsonUtility.FromJson<TimeYandex>(www.text).time;
                yield break;
            }
        }
        using (WWW www = new WWW(urlTimeWorldClockApi)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                timeSec = (DateTime.FromFileTimeUtc(JsonUtility.FromJson<TimeWorldClockApi>(www.text).currentFileTime) - epoch).TotalMilliseconds;
                yield break;
            }
        }
        // Reached only when both requests failed; timeSec keeps its earlier value.
        errorLoad = true;
    }

    public void TimerMethod() {
        NewQuestions();
        if (timerCoroutine != null) { StopCoroutine(timerCoroutine); }
        timerCoroutine = StartCoroutine(Timer());
    }

    private IEnumerator Timer() {
        while (true) {
            // Real-time wait keeps the clock advancing while Time.timeScale is 0 during pause or
            // after death.
            yield return new WaitForSecondsRealtime(1f);
            timeSec += 1000;
            NewQuestions();
        }
    }

    //Новый день или нет заданий: три новых задания
    private void NewQuestions() {
        // Skips when the current day, counted from 1970, is not after the day of the last draw and
        // slot 0 has a non-zero target. E.g. last draw 23:50, now 00:10 the next day: the day test
        // fails and three new quests are drawn.
        if (epoch.AddMilliseconds(timeSec).Date <= epoch.AddMilliseconds(gameInfo.questIn.ty.time).Date && gameInfo.questIn.testClass[0].number != 0) {
            return;
        }
        Question[][] pools = { allQuestion.lowQuestion, allQuestion.normalQuestion, allQuestion.hightQuestion };
        for (int i = 0; i < 3; i++) {
            // Integer Random.Range excludes the upper bound, so desc is a valid index into its
            // pool and is kept as the quest's pool index.
            int desc = UnityEngine.Random.Range(0, pools[i].Length);
            Question q = pools[i][desc];
            TestClass t = new TestClass();
            t.desc = desc;
            t.qnf = q.qnf;
            t.qnfa = q.qnfa;
            t.number = q.number;
            t.coinVin = q.coinVin;
            t.multi = q.multi;
            t.multiS = q.multiS;
            // fA starts true so Recording counts events before any ability toggles it.
            t.fA = true;
            gameInfo.questIn.testClass[i] = t;
            gameInfo.questIn.coQue[i] = false;
            gameInfo.questIn.aRe[i] = false;
        }
        gameInfo.questIn.open = false;
        // This stamp is the last-draw day read by the check above.
        gameInfo.questIn.ty.time = timeSec;
        SaveOptions(true);
        VizionInfoQuestion(false);
    }
}


/// <summary>
/// One daily quest: qnf names the counted event, qnfa the ability it depends on, number the target
/// and sN the current count.
/// </summary>
[Serializable]
public class TestClass {
    /// <summary>
    /// Private and not serialized, so it restarts at 0 on load; each rocketCollision adds 0.5 and
    /// its integer part goes to sN, so two collisions add one: 0.5 adds 0, 1.0 adds 1 and resets.
    /// </summary>
    float rocCollBuf = 0;
    public int desc;
    public int coinVin;

    public int number;
    public int sN;
    public AllInfoGamer.QuestionNameFuction qnf;
    public AllInfoGamer.QuestionNameFuctionActive qnfa;
    public bool fA;
    /// <summary>
    /// Count saved at the last deactivation; multi quests resume from it.
    /// </summary>
    public int sLN;
    public bool multi;
    public bool multiS;
    public void Recording(AllInfoGamer.QuestionNameFuction thisQnf) {
        // Counts only a matching event, while MyManagerGPS reports a connection and fA is true.
        if (thisQnf == qnf && MyManagerGPS.ReturnIsConnecting() && fA) {
            if (thisQnf == AllInfoGamer.QuestionNameFuction.rocketCollision) {
                rocCollBuf += 0.5f;
                sN += (int)rocCollBuf;

                if (rocCollBuf >= 1) { rocCollBuf = 0; }
            } else {
                sN++;
            }
        }
    }
    public void RecordingActive(AllInfoGamer.QuestionNameFuctionActive thisQnfa, bool b) {
        // For a matching qnfa other than boostActive, activation restarts sN at 0, or at sLN for
        // multi quests, and deactivation copies sN into sLN (sLN += sN - sLN equals sLN = sN). fA
        // follows b for every match, boost included, so counting stops while the ability is off.
        if (thisQnfa == qnfa && MyManagerGPS.ReturnIsConnecting()) {
            if (thisQnfa != AllInfoGamer.QuestionNameFuctionActive.boostActive) {
                if (b) {
                    if (!multi) {
                        sN = 0;
                    } else {
                        sN = sLN;
                    }
                }
                if (!b) {
                    sLN += sN - sLN;
                }
            }
            fA = b;
        }
    }
    public bool CheckQuestion() {
        bool completed = false;
        // E.g. number 5 and sN 5 returns true while fA is true, and false once the ability has
        // been switched off.
        if (number <= sN) {
            if (fA) {
                completed = true;
            }
        }
        return completed;
    }
}

/// <summary>
/// Shape of the first time service's JSON, milliseconds since 1970.
/// </summary>
[Serializable]
public class TimeYandex {
    public double time;
}

/// <summary>
/// Shape of the fallback time service's JSON, a Windows FILETIME.
/// </summary>
[Serializable]
public class TimeWorldClockApi {
    public long currentFileTime;
}
