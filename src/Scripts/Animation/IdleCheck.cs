/*
 * Static idle detector. Callers report each user action, and IsIdle becomes true once checking is
 * enabled and more than Timeout seconds of real time have passed since the last report.
 */
using UnityEngine;

public static class IdleCheck
{
    public static int Timeout { get; set; }
    private static bool _enabled;
    public static bool Enabled { get { return _enabled; } set { _enabled = value; } }
    private static float _lastAction;
    /// <summary>
    /// Real time ignores timeScale. Before any report, the idle time counts from startup.
    /// </summary>
    public static bool IsIdle { get { if (!Enabled) { return false; } return Time.realtimeSinceStartup - _lastAction > Timeout; } }

    public static void ReportAction()
    {
        _lastAction = Time.realtimeSinceStartup;
    }
}
