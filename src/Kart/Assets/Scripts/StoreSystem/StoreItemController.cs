/*
 * Drives one store tile. Initialize takes a StoreItem and builds a spinning 3D preview, or shows
 * the item's sprite instead. It then picks the action sprite from the item's persisted
 * StoreItemData and its UnlockBy rule. ButtonUse is the tile's click handler: it selects, buys,
 * plays a rewarded ad, opens Instagram, claims, or fills the challenge text panel, depending on
 * lock state and unlock rule. A rewarded ad is tracked across two IronSource callbacks through
 * private flags, and only the shop-unlock placement counts. UpdateVisuals re-reads persistence
 * after progress or an unlock, and for challenge rules it can unlock the item itself and show the
 * unlocked pop-up.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoreItemController : MonoBehaviour
{
    /// <summary>
    /// Static, so one subscription hears selections from every tile; raised after the chosen name
    /// is saved and before the title screen transition.
    /// </summary>
    public delegate void StoreItemEvent();
    public static event StoreItemEvent OnSelect;

    /// <summary>
    /// Static event carrying _rvWatchedClip; raised half a second after a rewarded watch has been
    /// added to the persisted counter.
    /// </summary>
    public delegate void StoreItemAudioEvent(AudioClip clip);
    public static event StoreItemAudioEvent OnRVWatched;

    /// <summary>
    /// Set by Initialize; every other method indexes PersistenceEngine.Instance.StoreItems by
    /// Item.ID, so Initialize must run first.
    /// </summary>
    [HideInInspector]
    public StoreItem Item;

    [Header("Visual components for the Store Item")]
    [SerializeField]
    private Image _previewImage;

    [SerializeField]
    private Image _actionImage;

    [SerializeField]
    private Image _flashImage;

    [SerializeField]
    private TextMeshProUGUI _achievementCounter;

    [Header("Action Images")]
    [SerializeField]
    private Sprite _rewardedVideoImage;

    [SerializeField]
    private Sprite _selectImage;

    [SerializeField]
    private Sprite _instagramFollowImage;

    [SerializeField]
    private Sprite _dailyRewardImage;

    [SerializeField]
    private Sprite _purchaseImage;

    [SerializeField]
    private Sprite _claimImage;

    [SerializeField]
    private Sprite _unlockImage;

    [Header("Claim's Button Shine Effect")]
    [SerializeField]
    private ShineAcross _shineEffect;

    [Header("SFX")]
    [SerializeField]
    private AudioClip _rvWatchedClip;

    /// <summary>
    /// Assigned in Initialize only when the item has a prefab and starts locked, so it stays null
    /// for unlocked or sprite-only items; UpdateVisuals checks for null, while ActionClaim animates
    /// it directly.
    /// </summary>
    private MeshRenderer _previewPrefabMesh;

    /// <summary>
    /// Set only when this tile requests an ad; IronSource events reach every enabled tile, and this
    /// flag lets only the requesting tile react to the reward.
    /// </summary>
    private bool _calledForRV;

    /// <summary>
    /// Set by the reward callback and consumed by the close callback, so the reward is applied
    /// after the ad closes; a reward arriving after the close is ignored because the close has
    /// already cleared _calledForRV.
    /// </summary>
    private bool _gotRewardFromAd;

    /// <summary>
    /// Placement captured from the reward event and checked on close to decide whether the watch
    /// counts toward this item.
    /// </summary>
    private IronSourcePlacement _currentPlacement;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a hidden tile from reacting to ads
    /// shown elsewhere.
    /// </summary>
    private void OnEnable()
    {
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;
    }

    private void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
        // The Instagram handler is added only in ActionInstagram but is removed here as well, so a
        // pending visit is forgotten once the tile is disabled.
        SocialAccountsController.OnAccountVisited -= AccountVisited;
    }

    /// <summary>
    /// Ignores rewards for ads this tile did not request; clearing _calledForRV makes a second
    /// reward event for the same ad a no-op.
    /// </summary>
    private void OnRewardReceived(IronSourcePlacement placement)
    {
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
            _currentPlacement = placement;
        }
    }

    /// <summary>
    /// Clears the request flag even when no reward arrived, such as an ad closed early, so the next
    /// reward event is not misattributed.
    /// </summary>
    private void OnRewardedVideoClosed()
    {
        _calledForRV = false;
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            // Rewards from any other placement are consumed without effect on this item.
            if (_currentPlacement.getPlacementName() ==
                IronSourceController.Instance.RVPlacementShopItemUnlock)
            {
                ExecuteRVReward();
            }
        }
    }

    #region -------- Ad Actions --------

    /// <summary>
    /// Persists the watch first, then chains the effects. After a 0.5 s delay OnRVWatched plays the
    /// clip, a 0.3 s flash runs, and the label refreshes. Example: with RVNeeded 3 and a stored
    /// counter of 1, the counter becomes 2 and the label reads "2/3"; the third watch swaps in the
    /// claim button instead.
    /// </summary>
    private void ExecuteRVReward()
    {
        PersistenceEngine.Instance.StoreItemAddRVCounter(Item.ID);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            if (OnRVWatched != null)
            {
                OnRVWatched.Invoke(_rvWatchedClip);
            }
        }).OnComplete(() =>
        {
            // Flash effect.
            _flashImage.gameObject.SetActive(true);
            // The flash fades to full alpha and back to the starting colour, so the image's
            // resting alpha comes from its inspector colour.
            var originalColor = _flashImage.color;
            var targetColor = originalColor;
            targetColor.a = 1;
            float flashTime = 0.3f;
            _flashImage.DOColor(targetColor, flashTime / 2).OnComplete(() =>
            {
                _flashImage.DOColor(originalColor, flashTime / 2).OnComplete(() =>
                {
                    _flashImage.gameObject.SetActive(false);
                    // Update image based on counter status.
                    StoreItemData data = PersistenceEngine.Instance.StoreItems[Item.ID];
                    // Reads the counter again after the tweens, because ExecuteRVReward stored it
                    // before the animation started.
                    if (data.RVCounter >= Item.RVNeeded)
                    {
                        EnableClaimButton();
                    }
                    else
                    {
                        _achievementCounter.text = data.RVCounter + "/" + Item.RVNeeded;
                    }
                });
            });
        });
    }

    #endregion

    /// <summary>
    /// Rider items set ChosenRider and every other type sets ChosenItem; both store Item.Name, not
    /// Item.ID.
    /// </summary>
    private void ActionSelect()
    {
        if (Item.ItemType == StoreItem.Type.Rider)
        {
            PersistenceEngine.Instance.ChosenRider = Item.Name;
        }
        else
        {
            PersistenceEngine.Instance.ChosenItem = Item.Name;
        }

        if (OnSelect != null)
        {
            OnSelect.Invoke();
        }

        CanvasController.Instance.TransitionToTitleScreen();
    }

    /// <summary>
    /// Purchase is only valid for currency-unlocked items; a non-currency rule returns without any
    /// change.
    /// </summary>
    private void ActionPurchase()
    {
        if (Item.UnlockBy != StoreItem.Unlock.Currency)
        {
            return;
        }

        int amount = Item.CurrencyAmount;
        // Example: with Currency 500 and a cost of 300, Currency drops to 200 and the item
        // unlocks; with 200 and a cost of 300, nothing happens and no message is shown.
        if (PersistenceEngine.Instance.Currency >= amount)
        {
            PersistenceEngine.Instance.Currency -= amount;
            PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
            AnalyticsEvents.Instance.UnlockEvent(Item.Name);
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Checks availability before setting _calledForRV, so the flag is raised only when an ad will
    /// actually be shown.
    /// </summary>
    private void ActionRewardedAd()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            _calledForRV = true;
            IronSourceController.Instance.ShowUnlockItemRewardedAd();
        }
        else
        {
            CanvasController.Instance.ShowNoRVWindow();
        }
    }

    /// <summary>
    /// Removing before adding keeps a single subscription however many times the button is tapped.
    /// </summary>
    private void ActionInstagram()
    {
        SocialAccountsController.OnAccountVisited -= AccountVisited;
        SocialAccountsController.OnAccountVisited += AccountVisited;
        SocialAccountsController.Instance.OpenInstagram(string.Empty);
    }

    /// <summary>
    /// Turns off the shine and persists the unlock before animating. The mesh grows 1.3x over 0.3
    /// s, then shrinks back over 0.2 s while its material fades to white. UpdateVisuals then sees
    /// the unlocked state and shows the select sprite.
    /// </summary>
    private void ActionClaim()
    {
        _shineEffect.enabled = false;
        _shineEffect.ShineImage.SetActive(false);
        _shineEffect.FlashImage.SetActive(false);
        PersistenceEngine.Instance.StoreItemUnlock(Item.ID);

        var originalLocalScale = _previewPrefabMesh.transform.localScale;
        var upscale = originalLocalScale * 1.3f;
        Sequence s = DOTween.Sequence();
        s.Append(_previewPrefabMesh.transform.DOScale(upscale, 0.3f).SetEase(Ease.InOutBack))
            .Append(_previewPrefabMesh.transform.DOScale(originalLocalScale, 0.2f))
            .Join(_previewPrefabMesh.material.DOColor(Color.white, 0.2f))
            .OnComplete(() => { UpdateVisuals(); });
    }

    /// <summary>
    /// Raised for any social account visit; it unlocks only for an Instagram visit on an
    /// Instagram-unlocked item.
    /// </summary>
    private void AccountVisited(SocialAccount account)
    {
        if (account == SocialAccount.Instagram && Item.UnlockBy == StoreItem.Unlock.Instagram)
        {
            PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
            AnalyticsEvents.Instance.UnlockEvent(Item.Name);
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Changes visuals only: the sprite, the shine and the cleared counter. Persisting the unlock
    /// is left to ActionClaim or to the branches that call StoreItemUnlock next to it.
    /// </summary>
    private void EnableClaimButton()
    {
        _actionImage.sprite = _claimImage;
        _shineEffect.enabled = true;
        _shineEffect.ShineImage.SetActive(true);
        _shineEffect.FlashImage.SetActive(true);
        _achievementCounter.text = string.Empty;
    }

    /// <summary>
    /// Expects the item to already have an entry in PersistenceEngine.Instance.StoreItems; the
    /// indexer below reads it before any other work.
    /// </summary>
    public void Initialize(StoreItem item)
    {
        Item = item;

        StoreItemData data = PersistenceEngine.Instance.StoreItems[Item.ID];
        if (Item.Prefab != null)
        {
            _previewImage.enabled = false;
            // Layer 5 is Unity's built-in UI layer. Only the root and its direct children are
            // moved to it, because iterating a Transform visits immediate children only.
            var previewPrefab = Instantiate(Item.Prefab);
            previewPrefab.layer = 5;
            foreach (Transform tr in previewPrefab.transform)
            {
                tr.gameObject.layer = 5;
            }

            // Passing false keeps the prefab's local values, so the scale and position set next
            // are relative to the tile.
            previewPrefab.transform.SetParent(this.transform, false);
            previewPrefab.transform.localScale = previewPrefab.transform.localScale * 36.1468f;
            // Riders sit 20 units above centre and other items 20 units below; both are placed at
            // z = -200 in the tile's local space.
            if (Item.ItemType == StoreItem.Type.Rider)
            {
                previewPrefab.transform.localPosition = new Vector3(-2, 20, -200);
                
            }
            else
            {
                previewPrefab.transform.localPosition = new Vector3(-2, -20, -200);
            }

            Rotator r = previewPrefab.AddComponent<Rotator>();
            r.SelectedAxis = Rotator.Axis.y;
            r.Rotate = true;
            // A locked prefab is tinted dark grey (0.1 RGB) until claimed. GetComponent looks only
            // on the root, so the MeshRenderer must be there.
            if (data.Locked)
            {
                Color matBlack;
                matBlack = new Color();
                matBlack.a = 1f;
                matBlack.r = 0.1f;
                matBlack.g = 0.1f;
                matBlack.b = 0.1f;

                _previewPrefabMesh = previewPrefab.GetComponent<MeshRenderer>();
                _previewPrefabMesh.material.color = matBlack;
            }
        }
        else
        {
            _previewImage.sprite = Item.Sprite;
        }

        if (!data.Locked)
        {
            _actionImage.sprite = _selectImage;
        }
        else
        {
            if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
            {
                _actionImage.sprite = _rewardedVideoImage;
                _achievementCounter.gameObject.SetActive(true);
                // Example: RVNeeded 5 with 2 stored watches shows "2/5"; 5 or more shows the claim
                // button.
                if (data.RVCounter >= item.RVNeeded)
                {
                    EnableClaimButton();
                }
                else
                {
                    _achievementCounter.text = data.RVCounter + "/" + item.RVNeeded;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Instagram)
            {
                _actionImage.sprite = _instagramFollowImage;
            }
            else if (Item.UnlockBy == StoreItem.Unlock.DailyReward)
            {
                _actionImage.sprite = _dailyRewardImage;
            }
            else if (item.UnlockBy == StoreItem.Unlock.Flips)
            {
                // For Flips, Score and Unlocks, meeting the goal here persists the unlock at once.
                // OverallFlips, OverallScore, Crashes and Level only show the claim button and
                // leave the item locked.
                if (Challenges.Instance.flips >= Item.Flips)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.OverallFlips)
            {
                if (PersistenceEngine.Instance.OverallFlips >= Item.OverallFlips)
                {
                    EnableClaimButton();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.Score)
            {
                if (Challenges.Instance.score >= Item.Score)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.OverallScore)
            {
                if (PersistenceEngine.Instance.OverallScore >= Item.OverallScore)
                {
                    EnableClaimButton();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.Crashes)
            {
                if (PersistenceEngine.Instance.OverallCrash >= Item.Crashes)
                {
                    EnableClaimButton();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.Unlocks)
            {
                if (Challenges.Instance.overallUnlocks >= Item.Unlocks)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (item.UnlockBy == StoreItem.Unlock.Level)
            {
                if (PersistenceEngine.Instance.Level >= Item.Level)
                {
                    EnableClaimButton();
                }
                else { _actionImage.sprite = _unlockImage; }
            }
            else
            {
                // Reached by currency items and any other unlock rule not listed above.
                _actionImage.sprite = _unlockImage;
            }
        }
    }

    /// <summary>
    /// Only the RewardedAds and challenge rules change anything while the item is locked;
    /// Instagram, DailyReward and currency items keep their current sprite. For a challenge rule
    /// that is met, the unlock is persisted and UnlockedPopUp receives the item, the goal text and
    /// the prefab before NewUnlock runs.
    /// </summary>
    public void UpdateVisuals()
    {
        StoreItemData data = PersistenceEngine.Instance.StoreItems[Item.ID];
        if (!data.Locked)
        {
            _achievementCounter.gameObject.SetActive(false);
            _actionImage.sprite = _selectImage;
            if (Item.Prefab != null && _previewPrefabMesh != null)
            {
                // Undoes the dark tint Initialize applied to a locked prefab.
                _previewPrefabMesh.material.color = Color.white;
            }
        }
        else
        {
            if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
            {
                if (data.RVCounter >= Item.RVNeeded)
                {
                    EnableClaimButton();
                }
                else
                {
                    _achievementCounter.text = data.RVCounter + "/" + Item.RVNeeded;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Flips)
            {
                if (Challenges.Instance.flips >= Item.Flips)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    // Example: an item with Flips 10 gets the pop-up text "10 flips in one race".
                    UnlockedPopUp.Instance.UnlockText.text = Item.Flips + " flips in one race";
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.OverallFlips)
            {
                if (PersistenceEngine.Instance.OverallFlips >= Item.OverallFlips)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = Item.OverallFlips + " lifetime flips ";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Score)
            {
                if (Challenges.Instance.score >= Item.Score)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = "earn $" + Item.Score + " in one race";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.OverallScore)
            {
                if (PersistenceEngine.Instance.OverallScore >= Item.OverallScore)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = "$" + Item.OverallScore + " lifetime earnings";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Crashes)
            {
                if (PersistenceEngine.Instance.OverallCrash >= Item.Crashes)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = Item.Crashes + " crashes total";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Unlocks)
            {
                if (Challenges.Instance.overallUnlocks >= Item.Unlocks)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = Item.Unlocks + " total unlocks";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Level)
            {
                if (PersistenceEngine.Instance.Level >= Item.Level)
                {
                    EnableClaimButton();
                    PersistenceEngine.Instance.StoreItemUnlock(Item.ID);
                    UnlockedPopUp.Instance.Item = Item;
                    UnlockedPopUp.Instance.UnlockText.text = Item.Level + " races finished";
                    UnlockedPopUp.Instance.popUp = true;
                    UnlockedPopUp.Instance.currentSpawn = Item.Prefab;
                    UnlockedPopUp.Instance.NewUnlock();
                }
                else
                {
                    _actionImage.sprite = _unlockImage;
                }
            }
        }
    }

    /// <summary>
    /// Routes a tap. Unlocked items are selected. RewardedAds items claim or watch an ad, and
    /// Instagram items open the account. Challenge items only fill the challenge panel, and
    /// anything else is tried as a currency purchase.
    /// </summary>
    public void ButtonUse()
    {
        StoreItemData data = PersistenceEngine.Instance.StoreItems[Item.ID];
        if (!data.Locked)
        {
            ActionSelect();
        }
        else
        {
            if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
            {
                // Once enough watches are stored, the tap claims instead of playing another ad.
                if (data.RVCounter >= Item.RVNeeded)
                {
                    ActionClaim();
                }
                else
                {
                    ActionRewardedAd();
                }
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Instagram)
            {
                ActionInstagram();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.DailyReward) { }
            else if (Item.UnlockBy == StoreItem.Unlock.Level)
            {
                // Lifetime goals show progress as current/target, e.g. "4/10" races. The per-race
                // goals Flips and Score leave the progress text empty.
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = Item.Level + " Races finished";
                ChallengesText.Instance.UnlockText.text = PersistenceEngine.Instance.Level.ToString() + "/" + Item.Level;
                ChallengesText.Instance.updateText();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.OverallFlips)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = Item.OverallFlips + " lifetime flips ";
                ChallengesText.Instance.UnlockText.text = PersistenceEngine.Instance.OverallFlips.ToString() + "/" + Item.OverallFlips;
                ChallengesText.Instance.updateText();
            }

            else if (Item.UnlockBy == StoreItem.Unlock.Flips)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = Item.Flips + " flips in one race";
                ChallengesText.Instance.UnlockText.text = string.Empty;
                ChallengesText.Instance.updateText();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.OverallScore)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = "$" + Item.OverallScore + " lifetime earnings";
                ChallengesText.Instance.UnlockText.text = "$" + PersistenceEngine.Instance.OverallScore + "/$" + Item.OverallScore;
                ChallengesText.Instance.updateText();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Score)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = "earn $" + Item.Score + " in one race";
                ChallengesText.Instance.UnlockText.text = string.Empty;
                ChallengesText.Instance.updateText();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Crashes)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = Item.Crashes + " crashes total";
                ChallengesText.Instance.UnlockText.text = PersistenceEngine.Instance.OverallCrash + "/" + Item.Crashes;
                ChallengesText.Instance.updateText();
            }
            else if (Item.UnlockBy == StoreItem.Unlock.Unlocks)
            {
                ChallengesText.Instance.currentSpawn = Item.Prefab;
                ChallengesText.Instance.taskText.text = Item.Unlocks + " total unlocks";
                ChallengesText.Instance.UnlockText.text = Challenges.Instance.overallUnlocks + "/" + Item.Unlocks;
                ChallengesText.Instance.updateText();
            }
            else
            {
                // ActionPurchase returns without effect unless the item's unlock rule is Currency.
                ActionPurchase();
            }
        }
    }
}
