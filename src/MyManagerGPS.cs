/*
 * The game's door to Google Play Games: sign-in, achievements, leaderboards and saved games. Every
 * call does nothing while the player is signed out. windowOpenDelegateOther is the action a caller
 * asked to resume once the sign-in succeeds.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// Each wrapper checks ReturnIsConnecting first, so the platform is only called for a signed-in
/// player; the results of unlocks, increments and score reports are ignored.
/// </summary>
public static class MyManagerGPS {

    public delegate void WindowOpenDelegateOther();
    /// <summary>
    /// ConnectGPS runs this once after a successful sign-in, and it then stays cleared until a
    /// caller sets it again.
    /// </summary>
    public static WindowOpenDelegateOther windowOpenDelegateOther;

    //true, пока читается облачное сохранение
    public static bool syncData;

    /// <summary>
    /// The one saved-game name that SaveCloud writes to; ShowSelectUI reads whatever save the
    /// player picks.
    /// </summary>
    private const string saveName = "GameInfo";

    public static bool ReturnIsConnecting() {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public static void ConnectGPS() {
        PlayGamesPlatform.Instance.Authenticate((bool success) => {
            // A failed sign-in changes nothing: the flag is not written and the pending action
            // stays set for a later attempt.
            if (success) {
                PlayerPrefs.SetString("connectGPGS", "1");
                PlayerPrefs.Save();
                // Copying and clearing before the call means an action that sets a new one, or
                // calls ConnectGPS again, is neither wiped nor run twice.
                WindowOpenDelegateOther resume = windowOpenDelegateOther;
                windowOpenDelegateOther = null;
                if (resume != null) { resume(); }
            }
        });
    }

    public static void DisconnectGPS() {
        PlayGamesPlatform.Instance.SignOut();
        // The flag goes to "0" right after SignOut, pairing with the "1" written on sign-in.
        PlayerPrefs.SetString("connectGPGS", "0");
        PlayerPrefs.Save();
    }

    public static void ActivateAchievements(string id) {
        if (ReturnIsConnecting()) {
            PlayGamesPlatform.Instance.UnlockAchievement(id, (bool success) => { });
        }
    }

    public static void ActivateAchievementsIncrementing(string id, int steps) {
        if (ReturnIsConnecting()) {
            PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => { });
        }
    }

    public static void LeaderBoardAddScore(int score, string board) {
        if (ReturnIsConnecting()) {
            PlayGamesPlatform.Instance.ReportScore(score, board, (bool success) => { });
        }
    }

    public static void ShowGameLeaderBoard() {
        if (ReturnIsConnecting()) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public static void ShowGameAchievementsUI() {
        if (ReturnIsConnecting()) {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    //Облачное сохранение прогресса
    public static void SaveCloud(string json) {
        if (!ReturnIsConnecting()) {
            return;
        }
        // Two steps: open the named save, letting the platform settle conflicts, and only on
        // success commit the JSON as UTF-8 bytes; a failed open or commit is dropped without
        // notice.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName, (SavedGameRequestStatus status, ISavedGameMetadata game) => {
            if (status == SavedGameRequestStatus.Success) {
                PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, Encoding.UTF8.GetBytes(json), (SavedGameRequestStatus s, ISavedGameMetadata g) => { });
            }
        });
    }

    //Экран сохранений: выбранное сохранение становится прогрессом
    public static void ShowSelectUI() {
        if (!ReturnIsConnecting()) {
            return;
        }
        PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI("Saved games", (SelectUIStatus status, ISavedGameMetadata game) => {
            if (status != SelectUIStatus.SavedGameSelected) {
                return;
            }
            // Set before the read starts and cleared as soon as its callback arrives, on failure
            // as well as success.
            syncData = true;
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (SavedGameRequestStatus readStatus, byte[] data) => {
                syncData = false;
                if (readStatus == SavedGameRequestStatus.Success) {
                    // The read progress replaces the whole gameInfo object instead of being merged
                    // into it, and SaveOptions(true) runs after.
                    AllInfoGamer.allInfoGame.gameInfo = JsonUtility.FromJson<GameInfo>(Encoding.UTF8.GetString(data));
                    AllInfoGamer.allInfoGame.SaveOptions(true);
                }
            });
        });
    }
}
