/*
 * Shows a revive-offer countdown after a crash. A rewarded ad revives the run, while running out
 * of time or declining leads to the crash screen. OnEnable resets the timer and goes straight to
 * the crash screen when no revive or ad is available. A revive needs two ad events in order: the
 * reward event marks the grant, then the close event acts on it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ContinueScreenController : MenuController {
    [SerializeField] private int _reviveSeconds;
    [SerializeField] private Image _timerImage;
    [SerializeField] private GameObject _soCloseImage;

    private float _currentTimer;
    private bool _restarting;

    private bool _unseenUnlockedStuff;

    private bool _calledForReviveRV;
    private bool _gotRewardFromAd;

    protected override void OnEnable() {
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;

        _currentTimer = _reviveSeconds;
            bool canRevive = GameController.Instance.ReviveAvailable  && IronSource.Agent.isRewardedVideoAvailable();
        if (!canRevive) {
            CanvasController.Instance.TransitionToRaceCrashScreen();
        }
       

        base.OnEnable();

        _soCloseImage.SetActive(true);

        _restarting = false;
    }

    void OnDisable() {
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
    }


    /// <summary>
    /// Counts only rewards for an ad this screen asked for, because the ad events are static and
    /// the daily reward screen listens to them too.
    /// </summary>
    private void OnRewardReceived(IronSourcePlacement placement) {
        if (_calledForReviveRV) {
            _gotRewardFromAd = true;
            _calledForReviveRV = false;
        }
    }

    private void OnRewardedVideoClosed() {
        if (_gotRewardFromAd) {
            _gotRewardFromAd = false;
            Disable(() => {
                CanvasController.Instance.TransitionToRevivedGame();
            });
            
        }
    }
    
    private void Update() {
        _currentTimer -= Time.deltaTime;
        // Fill is the fraction of time left; for example, 2 s left of 5 gives a fill of 0.4.
        _timerImage.fillAmount = _currentTimer / _reviveSeconds;
        // Timing out behaves like ButtonNoThanks.
        if (_currentTimer <= 0) {
            CanvasController.Instance.TitleScreen.ShouldAutoPopLevelsBox = true;
            Disable(() => {
                CanvasController.Instance.TransitionToRaceCrashScreen();
            });
        }
    }
    #region Button Events

    public void ButtonContinue() {
        _calledForReviveRV = true;
        IronSourceController.Instance.ShowContinueRewardedAd();
    }

    public void ButtonNoThanks() {
        CanvasController.Instance.TitleScreen.ShouldAutoPopLevelsBox = true;
        Disable(() => {
            CanvasController.Instance.TransitionToRaceCrashScreen();
        });
    }

    #endregion
}
