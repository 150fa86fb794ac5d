// Stand-in for the GameAnalytics Unity SDK: the SDK's scene object (a component) and its static event calls.
// Events are sent (printed "[GameAnalytics] ...") only after Initialize() and while a GameAnalytics
// component is active in the scene; otherwise they are dropped, printed as "[GameAnalytics] (off) ...".
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined = 0, Start = 1, Complete = 2, Fail = 3 }

    public class GameAnalytics : MonoBehaviour
    {
        static bool _initialized;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Reset += () => _initialized = false; }

        static bool Active
        {
            get { foreach (var ga in Host.All<GameAnalytics>()) if (ga.enabled) return true; return false; }
        }

        static void Send(string e) { Host.Print("[GameAnalytics] " + (_initialized && Active ? "" : "(off) ") + e); }

        public static void Initialize()
        {
            _initialized = true;
            Host.Print("[GameAnalytics] Initialize" + (Active ? "" : " (SDK object not active yet)"));
        }

        public static void NewDesignEvent(string eventName) { Send("design " + eventName); }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) { Send("progression " + status + " " + progression01); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02) { Send("progression " + status + " " + progression01 + ":" + progression02); }
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) { Send("progression " + status + " " + progression01 + " score " + score); }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Send("business " + currency + " " + amount + " " + itemType + ":" + itemId + " cart " + cartType);
        }
    }
}
