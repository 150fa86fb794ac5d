/*
 * Runs a five-day reward cycle stored in PersistenceEngine.DailyRewardPosition. Position % 5 is
 * the day within the cycle, and position / 5 picks which _fifthDayPrizes item that cycle's fifth
 * day unlocks. Awake hides the screen when nothing is due; otherwise it marks past days,
 * highlights today and spins a 3D preview of the prize on the fifth tile. Days one to four pay
 * diamonds from _rewards, and that amount can be paid once more through a rewarded ad. Each claim
 * stamps the time, advances the position and schedules the next reminder.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;

public class DailyRewardScreenController : MenuController {
    [SerializeField] private Material _spriteFlashMaterial;
    [SerializeField] private TextMeshProUGUI _diamondsLabel;
    [SerializeField] private TextMeshProUGUI _titleScreenDiamondsLabel;
    [SerializeField] private Image _dayOneImage;
    [SerializeField] private Image _dayTwoImage;
    [SerializeField] private Image _dayThreeImage;
    [SerializeField] private Image _dayFourImage;
    [SerializeField] private Image _dayFiveImage;

    [SerializeField] private Sprite _dayOneDone;
    [SerializeField] private Sprite _dayTwoDone;
    [SerializeField] private Sprite _dayThreeDone;
    [SerializeField] private Sprite _dayFourDone;
    [SerializeField] private Sprite _dayFiveDone;

    [SerializeField] private GameObject _claimButton;
    [SerializeField] private GameObject _rewardedVideoButton;
    [SerializeField] private ButtonFader _closeButton;

    /// <summary>
    /// The array length sets how many cycles exist: positions run from 0 to Length*5 - 1.
    /// </summary>
    [SerializeField] private StoreItem[] _fifthDayPrizes;

    [SerializeField, Header("Item Unlock Animation")] private Transform _itemUnlockedBallParent;
    [SerializeField] private Transform _itemUnlockedText;
    [SerializeField] private Transform _dailyRewardBox;
    [SerializeField] private GameObject _closePanel;

    public delegate void RewardEvent(int x);
    /// <summary>
    /// ButtonClaim raises this with the position before it advances.
    /// </summary>
    public static event RewardEvent OnRewardClaimed;

    /// <summary>
    /// Today's diamond amount, set in Awake. The ad reward pays this same amount a second time.
    /// </summary>
    private int _currentReward;
    private StoreItem _currentFifthDayPrize;

    private bool _calledForRV;
    private bool _gotRewardFromAd;

    private GameObject _prefabPreview;

    /// <summary>
    /// Diamonds for each day of the cycle. Day five pays 0 because it gives an item instead.
    /// </summary>
    int[] _rewards = new int[5] {50, 100, 200, 500, 0 };

    protected override void Awake() {
        // The screen is hidden when nothing is due, but the rest of Awake still runs, so labels
        // and the preview are built unless the guard below returns.
        if (!ShouldEnable()) {
            gameObject.SetActive(false);
            NotificationsController.Instance.UnscheduleDailyRewardNotification();
        }
        base.Awake();
        if (PersistenceEngine.Instance.DailyRewardPosition >= _fifthDayPrizes.Length * 5) return; // every prize is claimed: the screen stays hidden
        _diamondsLabel.text = "$" + PersistenceEngine.Instance.Currency;
        UnityEngine.UI.Image[] images = new UnityEngine.UI.Image[] { _dayOneImage, _dayTwoImage, _dayThreeImage, _dayFourImage, _dayFiveImage };
        Sprite[] doneSprites = new Sprite[] { _dayOneDone, _dayTwoDone, _dayThreeDone, _dayFourDone, _dayFiveDone };

        // Trace for position 7: 7 % 5 = 2, so tiles 0 to 2 get done sprites, including today's
        // tile, and _currentReward ends as _rewards[2] = 200.
        for(int i = 0; i <= PersistenceEngine.Instance.DailyRewardPosition % 5; i++) {
            images[i].sprite = doneSprites[i];
            _currentReward = _rewards[i];
        }

        images[PersistenceEngine.Instance.DailyRewardPosition % 5].material = _spriteFlashMaterial;

        // For position 7 this is prize 7 / 5 = 1. The guard above keeps this index in range.
        _currentFifthDayPrize = _fifthDayPrizes[PersistenceEngine.Instance.DailyRewardPosition / 5];

        _prefabPreview = Instantiate(_currentFifthDayPrize.Prefab);
        _prefabPreview.layer = 5;

        // Only direct children move to layer 5; deeper descendants keep their layer.
        foreach (Transform child in _prefabPreview.transform) {
            child.gameObject.layer = 5; 
        }
        _prefabPreview.transform.SetParent(_dayFiveImage.transform, false);
        var rot = _prefabPreview.AddComponent<Rotator>();
        rot.SelectedAxis = Rotator.Axis.y;
        rot.Rotate = true;
        _prefabPreview.transform.localScale *= 50F;
        _prefabPreview.transform.localPosition = new Vector3(0f, -60, -200);
    }

    protected override void OnEnable() {
        base.OnEnable();
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;

        FakeSplashScreenController.OnOpen += FakeSplashScreenOpened;
        FakeSplashScreenController.OnClose += FakeSplashScreenClosed;
    }

    void OnDisable() {
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;

        FakeSplashScreenController.OnOpen -= FakeSplashScreenOpened;
        FakeSplashScreenController.OnClose -= FakeSplashScreenClosed;
    }

    /// <summary>
    /// The preview is hidden while the splash screen is up and shown again when it closes.
    /// </summary>
    private void FakeSplashScreenOpened() {
        
        _prefabPreview.SetActive(false);
    }

    private void FakeSplashScreenClosed() {

        _prefabPreview.SetActive(true);
    }

    private void CloseButtonAppear() {
        _closeButton.Fade();
    }

    /// <summary>
    /// With isDailyReward true, this pays today's amount and advances the cycle. With false, it
    /// pays the same amount again for an ad, leaves the date and position alone, and then closes
    /// toward the offline reward screen.
    /// </summary>
    private void ExecuteReward(bool isDailyReward = true) {
        int fromCurrency = PersistenceEngine.Instance.Currency;
        PersistenceEngine.Instance.Currency += _currentReward;
        int toCurrency = PersistenceEngine.Instance.Currency;

        if (isDailyReward) {
            PersistenceEngine.Instance.DailyRewardLastDate = DateTime.Now;
            PersistenceEngine.Instance.DailyRewardPosition++;

            ScoreController.Instance.AnimateLabelCount(fromCurrency, toCurrency, _diamondsLabel);
            CanvasController.Instance.CurrencyAnimation.Animate();

            _diamondsLabel.text = "$" + PersistenceEngine.Instance.Currency;

            // The position has already advanced, so this schedules the reminder for the next
            // claim. New position 4 means the prize day is next: it passes 0 for a bike and -1
            // otherwise. New position 3, for example, passes _rewards[3] = 500.
            if (PersistenceEngine.Instance.DailyRewardPosition % 5 == 4) {
                var prize = _fifthDayPrizes[PersistenceEngine.Instance.DailyRewardPosition / 5];
                if(prize.ItemType == StoreItem.Type.Bike) {
                    NotificationsController.Instance.ScheduleDailyRewardNotification(0);
                }else {
                    NotificationsController.Instance.ScheduleDailyRewardNotification(-1);
                }
            } else {
                NotificationsController.Instance.ScheduleDailyRewardNotification(_rewards[PersistenceEngine.Instance.DailyRewardPosition % 5]);
            }
        } else {
            Disable(()=> {
                CanvasController.Instance.OpenOfflineRewardScreen();
                ScoreController.Instance.AnimateLabelCount(fromCurrency, toCurrency, _titleScreenDiamondsLabel);
                CanvasController.Instance.CurrencyAnimation.Animate();
            });
        }
        
        
    }

    private DateTime Tomorrow() {
        return DateTime.Today.AddDays(1);
    }


    public void OnRewardReceived(IronSourcePlacement placement) {
        
        if (_calledForRV) {
            _gotRewardFromAd = true;
            _calledForRV = false;
        }

    }
    

    public void OnRewardedVideoClosed() {
        
        if(_gotRewardFromAd) {
            _gotRewardFromAd = false;
            _rewardedVideoButton.SetActive(false);
            ExecuteReward(false);
        } 
        
    }
    

    #region Button Events

    public void ButtonClaim() {

        if(OnRewardClaimed != null) {
            OnRewardClaimed(PersistenceEngine.Instance.DailyRewardPosition);
        }

        // Remainders 0 to 3 pay diamonds; remainder 4 is the prize day.
        if(PersistenceEngine.Instance.DailyRewardPosition % 5 < 4) {
            ExecuteReward();
            _claimButton.SetActive(false);
            bool rvAvailable = IronSource.Agent.isRewardedVideoAvailable();
            if (rvAvailable) {
                _rewardedVideoButton.SetActive(true);
                // When an ad is offered, the close button appears after 2 seconds; otherwise it
                // appears at once.
                Invoke("CloseButtonAppear", 2);
            } else {
                CloseButtonAppear();
            }
            
        } else {
            _claimButton.SetActive(false);
            Sequence seq = DOTween.Sequence();
            // The box shrinks away, then the preview is reparented to the unlock area at zero
            // scale so the next step can bounce it up to 100.
            seq.Append(_dailyRewardBox.DOScale(Vector3.zero, 0.15F).OnComplete(() => {
                _prefabPreview.transform.parent = _itemUnlockedBallParent;
                _prefabPreview.transform.localPosition = new Vector3(0, -100, -300);
                _prefabPreview.transform.localScale = Vector3.zero;
            }));
            seq.Append(_prefabPreview.transform.DOScale(Vector3.one * 100, 0.3F).SetEase(Ease.OutBounce));
            seq.Join(_itemUnlockedText.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBounce));
            seq.OnComplete(() => {
                _closeButton.Fade();
                _closePanel.SetActive(true);
                // Progress is saved only after the animation finishes. The notification passes
                // _rewards[0] because the next claim starts a new cycle at day one.
                PersistenceEngine.Instance.DailyRewardLastDate = DateTime.Now;
                PersistenceEngine.Instance.DailyRewardPosition++;
                PersistenceEngine.Instance.StoreItemUnlock(_currentFifthDayPrize.ID);
                NotificationsController.Instance.ScheduleDailyRewardNotification(_rewards[0]);
            });
        }
    }

    public void ButtonRewardVideo() {
        _calledForRV = true;
        IronSourceController.Instance.ShowDailyRewardRewardedAd();

    }

    /// <summary>
    /// Closing always tries the offline reward next, which falls back to the title screen.
    /// </summary>
    public void ButtonClose() {
        Disable(() => {
            CanvasController.Instance.OpenOfflineRewardScreen();
        });
    }

    #endregion
    public bool ShouldEnable() {
        // Due when more than 24 hours have passed since the last claim and positions remain; with
        // 3 prizes, positions 0 to 14 qualify.
        if ((DateTime.Now - PersistenceEngine.Instance.DailyRewardLastDate).TotalHours > 24 && PersistenceEngine.Instance.DailyRewardPosition < (_fifthDayPrizes.Length*5)) {
            return true;
        }
        return false;
    }
}
