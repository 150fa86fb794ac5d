// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): init and app events.
// Init completes on the next frame; events logged before that are dropped, printed "[Facebook] (off) ...".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Reset += () => IsInitialized = false; }

        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
        {
            Host.Print("[Facebook] Init");
            Host.Later(() => { IsInitialized = true; onInitComplete?.Invoke(); });
        }

        public static void ActivateApp() { Host.Print("[Facebook] " + (IsInitialized ? "" : "(off) ") + "ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = (valueToSum.HasValue ? " value=" + valueToSum : "") +
                (parameters == null ? "" : string.Concat(parameters.Select(kv => " " + kv.Key + "=" + kv.Value)));
            Host.Print("[Facebook] " + (IsInitialized ? "" : "(off) ") + "LogAppEvent " + logEvent + args);
        }
    }
}
