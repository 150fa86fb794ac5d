// Stand-in for VoxelBusters Cross Platform Native Plugins: NPBinding (the entry point), UI and sharing.
// The share view prints its text and answers CLOSED on a later frame.
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

// The entry point is in the global namespace, as in the plugin (GameController calls it without a using).
public static class NPBinding
{
    public static readonly Billing Billing = new Billing();
    public static readonly GameServices GameServices = new GameServices();
    public static readonly NotificationService NotificationService = new NotificationService();
    public static readonly UI UI = new UI();
    public static readonly Sharing Sharing = new Sharing();
}

namespace VoxelBusters.NativePlugins
{
    public class UI
    {
        public void SetPopoverPointAtLastTouchPosition() { Host.Print("[UI] SetPopoverPointAtLastTouchPosition"); }
    }

    public enum eShareResult { CLOSED }

    public class ShareSheet
    {
        public string Text { get; set; }
        public bool HasScreenShot { get; private set; }
        public void AttachScreenShot() { HasScreenShot = true; }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet shareSheet, Action<eShareResult> onCompletion)
        {
            Host.Print("[Sharing] ShowView \"" + shareSheet.Text + "\"" + (shareSheet.HasScreenShot ? " + screenshot" : ""));
            Host.Later(() => onCompletion?.Invoke(eShareResult.CLOSED));
        }
    }
}
