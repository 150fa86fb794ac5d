/*
 * Tracks four purchasable upgrades (speed, boost, tricks and offline earnings) whose levels live
 * in PersistenceEngine. CheckUpgradesInfo reads the levels and derives each cost and effect,
 * Upgrade spends currency to raise one level, and UpdateStats writes the results to the shop
 * labels. CurrTricks is the coin value per trick in RotationManager and CurrOfflines is the hourly
 * rate in OfflineTimer, so CheckUpgradesInfo must run before those values are read.
 */
using TMPro;
using UnityEngine;

public class UpgradeManager : MonoSingleton<UpgradeManager>
{

    /// <summary>
    /// Cached copies of the persisted levels, refreshed by CheckUpgradesInfo; the shop shows each
    /// one as level + 1.
    /// </summary>
    public int SpeedPurchasedAmount;
    public int BoostPurchasedAmount;
    public int TricksPurchasedAmount;
    public int OffilinePurchasedAmount;
    public int CurrSpeedCost;
    public int CurrBoostCost;
    public int CurrTricksCost;
    public int CurrOfflinesCost;
    public float CurrSpeed;
    public float CurrBoost;
    public int CurrTricks;
    public int CurrOfflines;
    public bool currencyChange;
    bool cost;
    int returnValue;
    
    [SerializeField] private TextMeshProUGUI _SpeedPrice;
    [SerializeField] private TextMeshProUGUI _SpeedCurrentValue;
    [SerializeField] private TextMeshProUGUI _SpeedCurrentLevel;
    [SerializeField] private TextMeshProUGUI _BoostPrice;
    [SerializeField] private TextMeshProUGUI _BoostCurrentValue;
    [SerializeField] private TextMeshProUGUI _BoostCurrentLevel;
    [SerializeField] private TextMeshProUGUI _FlipPrice;
    [SerializeField] private TextMeshProUGUI _FlipCurrentValue;
    [SerializeField] private TextMeshProUGUI _FlipCurrentLevel;
    [SerializeField] private TextMeshProUGUI _OfflinePrice;
    [SerializeField] private TextMeshProUGUI _OfflineCurrentValue;
    [SerializeField] private TextMeshProUGUI _OffliceCurrentLevel;
    
    /// <summary>
    /// Upgrade calls this after each purchase; the derived Curr fields stay stale until it runs.
    /// </summary>
    public void CheckUpgradesInfo()
    {
        SpeedPurchasedAmount = PersistenceEngine.Instance.Speed;
        BoostPurchasedAmount = PersistenceEngine.Instance.Boost;
        TricksPurchasedAmount = PersistenceEngine.Instance.Tricks;
        OffilinePurchasedAmount = PersistenceEngine.Instance.Offline;
        CurrSpeedCost = CheckPrice(SpeedPurchasedAmount);
        CurrBoostCost = CheckPrice(BoostPurchasedAmount);
        CurrTricksCost = CheckPrice(TricksPurchasedAmount);
        CurrOfflinesCost = CheckPrice(OffilinePurchasedAmount);
        CurrSpeed = CheckCurrentUpgrade(SpeedPurchasedAmount, 0);
        CurrBoost = CheckCurrentUpgrade(BoostPurchasedAmount, 1);
        CurrTricks = CheckCurrentUpgradeCurrency(TricksPurchasedAmount, 0);
        CurrOfflines = CheckCurrentUpgradeCurrency(OffilinePurchasedAmount, 1);
    }

    /// <summary>
    /// Level 0 costs 50. Above that, the price is level*50 plus three times a tenth of it, using
    /// integer division: level 1 costs 50+15=65 and level 3 costs 150+45=195.
    /// </summary>
    public int CheckPrice(int currentLevel)
    {
        if (currentLevel > 0)
        {
            var price = currentLevel * 50;
            return price + (price / 10) * 3;
        }

        return 50;
    }
    
    /// <summary>
    /// Both boosters use (level+1)*2, so level 0 gives 2 and level 4 gives 10; any other booster
    /// value gives 0.
    /// </summary>
    int CheckCurrentUpgradeCurrency(int purchasedAmount, int booster)
    {
        switch (booster)
        {
            case 0:
                if (purchasedAmount > 0)
                {
                    return (purchasedAmount + 1) * 2;
                }

                return 2;

            case 1:
                if (purchasedAmount > 0)
                {
                    return (purchasedAmount + 1) * 2;
                }

                return 2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Booster 0 gives 2 plus 0.02 per level, about 2.1 at level 5. Booster 1 gives 0.1 plus 0.01
    /// per level, about 0.15 at level 5. Any other value gives 0.
    /// </summary>
    public float CheckCurrentUpgrade(int purchasedAmount, int booster)
    {
        switch (booster)
        {
            case 0:
                if(purchasedAmount > 0)
                {
                    var toAdd = purchasedAmount * .01f * 2f;
                    return toAdd + 2;
                }
                return 2f;
                
            case 1:
                if (purchasedAmount > 0)
                {
                    return purchasedAmount * .01f + .1f;
                }
                return 0.1f;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Button 1 is speed, 2 boost, 3 tricks and 4 offline; other values, or a balance below the
    /// cost, do nothing. The cost is paid and the persisted level raised before CheckUpgradesInfo,
    /// so the recomputed cost and effect match the new level.
    /// </summary>
    public void Upgrade(int button)
    {
        switch (button)
        {
            
            case 4:
                // Compares against the cost cached by the last CheckUpgradesInfo, so that must
                // have run once before the first purchase.
                if (PersistenceEngine.Instance.Currency >=  CurrOfflinesCost )
                {
                    PersistenceEngine.Instance.Currency -= CurrOfflinesCost;
                    PersistenceEngine.Instance.Offline++;
                    CheckUpgradesInfo();
                    UpdateStats();
                }
                break;
            case 3:
                if (PersistenceEngine.Instance.Currency >=  CurrTricksCost )
                {
                    PersistenceEngine.Instance.Currency -= CurrTricksCost;
                    PersistenceEngine.Instance.Tricks++;
                    CheckUpgradesInfo();
                    UpdateStats();
                }
                break;
            case 2:
                if (PersistenceEngine.Instance.Currency >=  CurrBoostCost )
                {
                    PersistenceEngine.Instance.Currency -= CurrBoostCost;
                    PersistenceEngine.Instance.Boost++;

                    // Buying a speed or boost level resets this counter; tricks and offline
                    // purchases leave it unchanged.
                    PersistenceEngine.Instance.RacesWithoutUpgradingBike = 0;
                    
                    
                    CheckUpgradesInfo();
                    UpdateStats();
                }
                break;
            case 1:

                if (PersistenceEngine.Instance.Currency >= CurrSpeedCost)
                {
                    PersistenceEngine.Instance.Currency -= CurrSpeedCost;
                    PersistenceEngine.Instance.Speed++;

                    PersistenceEngine.Instance.RacesWithoutUpgradingBike = 0;
                    
                    
                    CheckUpgradesInfo();
                    UpdateStats();
                }
                break;
        }
    }

    /// <summary>
    /// Boost is shown multiplied by 10 with a percent sign, and currencyChange is set after every
    /// refresh.
    /// </summary>
    public void UpdateStats()
    {
        _SpeedPrice.text = "$" + UpgradeManager.Instance.CurrSpeedCost + string.Empty;
        _SpeedCurrentValue.text = "+ " + UpgradeManager.Instance.CurrSpeed + " mph";
        _SpeedCurrentLevel.text = "LVL " + (UpgradeManager.Instance.SpeedPurchasedAmount + 1);
        _BoostPrice.text = "$" + UpgradeManager.Instance.CurrBoostCost + string.Empty;
        _BoostCurrentValue.text = UpgradeManager.Instance.CurrBoost * 10 + "%";
        _BoostCurrentLevel.text = "LVL " + (UpgradeManager.Instance.BoostPurchasedAmount + 1);
        _FlipPrice.text = "$" + UpgradeManager.Instance.CurrTricksCost + string.Empty;
        _FlipCurrentValue.text = "$" + UpgradeManager.Instance.CurrTricks + string.Empty;
        _FlipCurrentLevel.text = "LVL " + (UpgradeManager.Instance.TricksPurchasedAmount + 1);
        _OfflinePrice.text = "$" + UpgradeManager.Instance.CurrOfflinesCost + string.Empty;
        _OfflineCurrentValue.text = "$" + UpgradeManager.Instance.CurrOfflines + " P/H";
        _OffliceCurrentLevel.text = "LVL " + (UpgradeManager.Instance.OffilinePurchasedAmount + 1);
        currencyChange = true;
    }
}
