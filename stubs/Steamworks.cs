// Stand-in for Steam and its Steamworks.NET API, with Steamworks.NET's SteamManager: only the members
// the scripts call. Steam's side (its leaderboards and their scores) is held in memory.
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

namespace Steamworks {
    public struct SteamAPICall_t { internal object result; }
    public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }

    public struct LeaderboardFindResult_t {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
    }

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }

    // Steam's side; a board's handle is its position in Leaderboards + 1.
    public static class SteamAPI {
        public static List<string> Leaderboards = new List<string>();
        public static Dictionary<string, int> Scores = new Dictionary<string, int>();
        internal static List<(float setAt, Action deliver)> pending = new List<(float, Action)>();

        /// <summary>
        /// Always true, whereas the real SteamAPI.Init returns false when Steam isn't running.
        /// </summary>
        public static bool Init() {
            pending.Clear();
            return true;
        }

        public static void RunCallbacks() {
            var due = pending.FindAll(p => p.setAt < Time.time);
            pending.RemoveAll(p => p.setAt < Time.time);
            foreach (var p in due) p.deliver();
        }
    }

    public class CallResult<T> {
        Action<T, bool> handler;

        public static CallResult<T> Create(Action<T, bool> func) => new CallResult<T> { handler = func };

        /// <summary>
        /// The failure flag is always false, and delivery waits for the first RunCallbacks after
        /// Time.time advances.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall) => SteamAPI.pending.Add((Time.time, () => handler((T)hAPICall.result, false)));
    }

    public static class SteamUserStats {
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) {
            int index = SteamAPI.Leaderboards.IndexOf(pchLeaderboardName);
            return new SteamAPICall_t { result = new LeaderboardFindResult_t {
                m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)(index + 1) },
                m_bLeaderboardFound = (byte)(index < 0 ? 0 : 1)
            } };
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) {
            string name = SteamAPI.Leaderboards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
            // The upload method is ignored and the higher score always kept; Steam ranks by each
            // board's sort order.
            SteamAPI.Scores[name] = Math.Max(nScore, SteamAPI.Scores.GetValueOrDefault(name, int.MinValue));
            return new SteamAPICall_t { result = new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard } };
        }
    }

    public static class SteamFriends {
        public static void ActivateGameOverlayToWebPage(string pchURL) => Debug.Log("Steam overlay shows " + pchURL);
    }
}

public class SteamManager : MonoBehaviour {
    static SteamManager instance;
    bool initialized;

    public static bool Initialized => instance && instance.initialized;

    void Awake() {
        instance = this;
        initialized = SteamAPI.Init();
    }

    void Update() {
        if (initialized) SteamAPI.RunCallbacks();
    }
}
