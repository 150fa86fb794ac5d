// Stand-in for VoxelBusters Cross Platform Native Plugins: game services (sign-in, leaderboards).
// The local player signs in; reported scores are kept (best per leaderboard) and the leaderboard
// view prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }
        /// <summary>
        /// Identifier and Name are fixed strings in this stub, whereas the plugin reports the
        /// signed-in platform player's own values.
        /// </summary>
        public string Identifier { get { return "local-player"; } }
        public string Name { get { return "Player"; } }

        /// <summary>
        /// Sign-in here always succeeds on a later frame with no prompt, whereas the plugin goes
        /// through Game Center or Google Play Games and can fail.
        /// </summary>
        public void Authenticate(Action<bool, string> onCompletion)
        {
            Host.Print("[GameServices] Authenticate");
            Host.Later(() => { IsAuthenticated = true; onCompletion?.Invoke(true, null); });
        }

        public override string ToString() { return "[LocalUser: Name=" + Name + ", Identifier=" + Identifier + ", IsAuthenticated=" + IsAuthenticated + "]"; }
    }

    public class GameServices
    {
        // Host/test-facing: the kept scores, best per leaderboard id.
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        static LocalUser _localUser;
        public LocalUser LocalUser { get { return _localUser ??= new LocalUser(); } }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Reset += () => { Scores.Clear(); _localUser = null; }; }

        public void ReportScoreWithGlobalID(string leaderboardID, long score, Action<bool, string> onCompletion)
        {
            bool ok = LocalUser.IsAuthenticated;
            if (ok && (!Scores.TryGetValue(leaderboardID ?? "", out long best) || score > best)) Scores[leaderboardID ?? ""] = score;
            Host.Print("[GameServices] ReportScoreWithGlobalID " + leaderboardID + " " + score + (ok ? "" : " (not signed in)"));
            Host.Later(() => onCompletion?.Invoke(ok, ok ? null : "The local user is not authenticated"));
        }

        public void ShowLeaderboardUIWithGlobalID(string leaderboardID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            Host.Print("[GameServices] Leaderboard " + leaderboardID + " " + timeScope + ": " +
                (Scores.TryGetValue(leaderboardID ?? "", out long best) ? LocalUser.Name + " " + best : "no scores"));
            Host.Later(() => onCompletion?.Invoke(null));
        }
    }
}
