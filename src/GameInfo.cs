/*
 * The player's saved progress, kept by AllInfoGamer as JSON: coins, bombs, best score, the bought
 * seconds of each power-up, the owned planes and the daily quests.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameInfo {
    public int coin;
    public int bombN;
    public int yBS;
    public int tShield;
    public int tBoost;
    public int tNegZon;
    public List<int> opAir = new List<int>();
    public QuestIn questIn = new QuestIn();
}
