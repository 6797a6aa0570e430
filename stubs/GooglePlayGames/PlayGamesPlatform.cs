/*
 * Stand-in for the Google Play Games service, with only what MyManagerGPS and GPGSMultiplayer call.
 * Sign-in always succeeds, as the player whose name is a setting. Achievements, leaderboard scores
 * and saved games are kept in files in that player's folder under DataFolder (a setting); the
 * service's screens are printed. The real-time room is RealTimeRoom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        /// <summary>Settings of the stand-in: the signed-in player's name, the folder of the service's data, the room port.</summary>
        public static string PlayerName = "Player";
        public static string DataFolder = ".";
        public static int RoomPort = 7777;

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        bool signedIn;

        public ISavedGameClient SavedGame { get; } = new ISavedGameClient();
        public RealTimeRoom RealTime { get; } = new RealTimeRoom();

        internal static string PlayerFolder
        {
            get { string f = Path.Combine(DataFolder, PlayerName); Directory.CreateDirectory(f); return f; }
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in here always succeeds at once as PlayerName and reports true, whereas the
            // real service can fail or be cancelled and then reports false.
            signedIn = true;
            UnityEngine.Debug.Log("Google Play Games: signed in as " + PlayerName);
            callback(true);
        }

        public bool IsAuthenticated() => signedIn;

        public void SignOut()
        {
            signedIn = false;
            UnityEngine.Debug.Log("Google Play Games: signed out");
        }

        class Record
        {
            public HashSet<string> unlocked { get; set; } = new HashSet<string>();
            public Dictionary<string, int> steps { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, long> scores { get; set; } = new Dictionary<string, long>();
        }

        static string RecordPath => Path.Combine(PlayerFolder, "achievements-and-scores.json");

        static Record Load() => File.Exists(RecordPath) ? JsonSerializer.Deserialize<Record>(File.ReadAllText(RecordPath)) : new Record();

        static void Change(Action<Record> change)
        {
            Record r = Load();
            change(r);
            File.WriteAllText(RecordPath, JsonSerializer.Serialize(r));
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Change(r => r.unlocked.Add(achievementId));
            callback(true);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Change(r => r.steps[achievementId] = (r.steps.TryGetValue(achievementId, out int s) ? s : 0) + steps);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Only the highest score is kept for each board, whereas a Google Play leaderboard can
            // be set up so that lower scores rank better.
            Change(r => r.scores[board] = Math.Max(score, r.scores.TryGetValue(board, out long s) ? s : 0));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            UnityEngine.Debug.Log("Leaderboards of " + PlayerName + ":");
            foreach (KeyValuePair<string, long> s in Load().scores) UnityEngine.Debug.Log("  " + s.Key + ": " + s.Value);
        }

        public void ShowAchievementsUI()
        {
            Record r = Load();
            UnityEngine.Debug.Log("Achievements of " + PlayerName + ":");
            foreach (string a in r.unlocked) UnityEngine.Debug.Log("  " + a + ": unlocked");
            foreach (KeyValuePair<string, int> s in r.steps) UnityEngine.Debug.Log("  " + s.Key + ": " + s.Value + " steps");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }
    public enum SavedGameRequestStatus { Success, InternalError }

    public class ISavedGameMetadata
    {
        public string Filename { get; internal set; }
        public DateTime LastModifiedTimestamp { get; internal set; }
        internal string Path => System.IO.Path.Combine(PlayGamesPlatform.PlayerFolder, Filename + ".sav");
    }

    /// <summary>Saved games as files; their callbacks come on the main thread at the next frame, as a service's would.</summary>
    public class ISavedGameClient
    {
        public void ShowSelectSavedGameUI(string uiTitle, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            List<ISavedGameMetadata> saves = Directory.GetFiles(PlayGamesPlatform.PlayerFolder, "*.sav")
                .Select(f => new ISavedGameMetadata { Filename = System.IO.Path.GetFileNameWithoutExtension(f), LastModifiedTimestamp = File.GetLastWriteTime(f) })
                .OrderByDescending(m => m.LastModifiedTimestamp).ToList();
            UnityEngine.Debug.Log(uiTitle + ":");
            foreach (ISavedGameMetadata m in saves) UnityEngine.Debug.Log("  " + m.Filename + "  " + m.LastModifiedTimestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            // No choice is offered to the player: the newest save is picked by itself. With no
            // saves, the result is the same as the player closing the screen.
            Engine.Post(() => callback(saves.Count > 0 ? SelectUIStatus.SavedGameSelected : SelectUIStatus.UserClosedUI, saves.FirstOrDefault()));
        }

        public void OpenWithAutomaticConflictResolution(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            ISavedGameMetadata m = new ISavedGameMetadata { Filename = filename };
            // The call always succeeds and never finds a conflict, even for a save that does not
            // exist yet, whereas the real service can report an error.
            Engine.Post(() => callback(SavedGameRequestStatus.Success, m));
        }

        public void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            byte[] data = File.Exists(game.Path) ? File.ReadAllBytes(game.Path) : null;
            Engine.Post(() => callback(data != null ? SavedGameRequestStatus.Success : SavedGameRequestStatus.InternalError, data));
        }

        public void CommitUpdate(ISavedGameMetadata game, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            File.WriteAllBytes(game.Path, data);
            game.LastModifiedTimestamp = DateTime.Now;
            Engine.Post(() => callback(SavedGameRequestStatus.Success, game));
        }
    }
}
