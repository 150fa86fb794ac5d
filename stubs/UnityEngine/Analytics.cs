// Stand-in for UnityEngine.Analytics (Unity Analytics and Performance Reporting): the switches are kept and each change is printed.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        static bool on = true, stats = true, limit;
        /// <summary>
        /// These setters only store and print, while Unity's switches actually stop or start data
        /// collection.
        /// </summary>
        public static bool enabled { get => on; set { on = value; Host.Print("[UnityAnalytics] enabled " + value); } }
        public static bool deviceStatsEnabled { get => stats; set { stats = value; Host.Print("[UnityAnalytics] deviceStatsEnabled " + value); } }
        public static bool limitUserTracking { get => limit; set { limit = value; Host.Print("[UnityAnalytics] limitUserTracking " + value); } }
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => Host.Reset += () => { on = true; stats = true; limit = false; PerformanceReporting.Clear(); };
    }

    public static class PerformanceReporting
    {
        static bool on = true;
        public static bool enabled { get => on; set { on = value; Host.Print("[UnityAnalytics] PerformanceReporting.enabled " + value); } }
        internal static void Clear() => on = true;
    }
}
