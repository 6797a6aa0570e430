/*
 * Button handlers that open the Google Play Games leaderboard and achievements screens through
 * MyManagerGPS.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelManager : MonoBehaviour
{

    public void ScoreGlobal() {
        MyManagerGPS.ShowGameLeaderBoard();
    }
    public void Achievements() {
        MyManagerGPS.ShowGameAchievementsUI();
    }
}
