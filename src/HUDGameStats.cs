/*
 * Runs the flight HUD: Start clears the flight's coin and shield-hit counters and animates the
 * first panel in, Update shows elapsed time and coins, and Death computes the final score, saves
 * it through AllInfoGamer and swaps the HUD for the result panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class HUDGameStats : MonoBehaviour {
    public GameObject panelDopLife;
    public GameObject newBestScore;//Панелька нового рекорда
    public Button scoreButton;
    /// <summary>
    /// allFalseObj are hidden and deadPanel shown when the flight ends.
    /// </summary>
    public GameObject[] allFalseObj;//Панели
    public GameObject[] deadPanel;
    public Text deadScore;
    public Text deadTime;
    public Text deadCoin;
    public Text timePlayText;
    public Text coinText;
    /// <summary>
    /// Seconds since the scene loaded; ControlManager reads it for the play-time achievement.
    /// </summary>
    public float timer;
    int minutes;
    int secons;
    int coin;
    string minutesText = string.Empty;
    string secondsText = string.Empty;
    bool indicationOn = true;

    // Start is called before the first frame update
    void Start() {

        indicationOn = true;
        AllInfoGamer.allInfoGame.thisSeanseCoins = 0;
        AllInfoGamer.allInfoGame.deadRocket = 0;
        GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(allFalseObj[0]);
    }

    // Update is called once per frame
    void Update() {
        coin = AllInfoGamer.allInfoGame.ThisSeanseCoinMethodReturn();
        if (indicationOn) {
            Indication();
        }
    }

    void Indication() {
        // timeSinceLevelLoad follows scaled time, so the clock stops while paused; e.g. 75.4 s
        // shows 1:15.
        timer = Time.timeSinceLevelLoad;
        System.TimeSpan t = System.TimeSpan.FromSeconds(timer);
        minutes = (int)t.TotalMinutes;
        secons = t.Seconds;
        minutesText = minutes.ToString();
        secondsText = string.Format("{0:00}", secons);
        timePlayText.text = minutesText + ":" + secondsText;
        coinText.text = coin.ToString();
        // Checked every frame, so the achievement call repeats throughout second 30.
        if ((int)timer==30) { MyManagerGPS.ActivateAchievements("ACHIEVEMENT_ID_03"); }

}

    public void Death() {
        indicationOn = false;
        // Score is seconds flown plus ten per coin, e.g. 95 s and 7 coins give 95 + 70 = 165.
        int scorePlay = (minutes * 60) + secons;
        deadTime.text = "+" + scorePlay.ToString();
        int deadCoinStore = coin * 10;
        deadCoin.text = "+" + deadCoinStore.ToString();
        int scoreFinal = scorePlay + deadCoinStore;
        deadScore.text = scoreFinal.ToString();

        // A yBS of 0 means no score yet, so any result shows the new-record panel.
        if (AllInfoGamer.allInfoGame.gameInfo.yBS == 0) {
            newBestScore.gameObject.SetActive(true);
        } else {
            if (AllInfoGamer.allInfoGame.gameInfo.yBS < scoreFinal) { newBestScore.gameObject.SetActive(true); }
        }
        MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_07", coin);
        MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_08", coin);
        MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_09", coin);
        MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_10", coin);
        MyManagerGPS.ActivateAchievementsIncrementing("ACHIEVEMENT_ID_04", scorePlay);


        // false selects the flight-result branch, which banks the coins and updates the best
        // score.
        AllInfoGamer.allInfoGame.SaveOptions(scoreFinal, false);
        StartCoroutine(DeadTimer());
    }

    /// <summary>
    /// After 1 s of scaled time the panels swap with animations, and 10 s later time is frozen.
    /// </summary>
    IEnumerator DeadTimer() {
        yield return new WaitForSeconds(1f);
        allFalseObj[1].SetActive(false);
        for (int i = 0; i < allFalseObj.Length; i++) {
            GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().DeactiveWindow(allFalseObj[i]);
        }
        for (int i = 0; i < deadPanel.Length; i++) {
            deadPanel[i].SetActive(true);
            GameObject.FindGameObjectWithTag("AnimWindow").GetComponent<AnimWndowMenu>().ActiveWindow(deadPanel[i]);
        }
        scoreButton.gameObject.SetActive(true);
        yield return new WaitForSeconds(10f);
        Time.timeScale = 0f;
    }
}
