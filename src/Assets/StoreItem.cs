using UnityEngine;

[CreateAssetMenu(fileName = "Store Item", menuName = "Store Item", order = 2)]
public class StoreItem : ScriptableObject, System.IComparable
{
    public enum Unlock
    {
        /// <summary>
        /// Starts at 1, so None is 2 and so on. Unity stores these as ints, so reordering or
        /// inserting changes what saved assets mean.
        /// </summary>
        IAP = 1,
        None,
        Currency,
        Instagram,
        RewardedAds,
        DailyReward,
        Score,
        OverallScore,
        Flips,
        OverallFlips,
        Crashes,
        Unlocks,
        Level,

    }

    public enum Type
    {
        Bike = 0,
        Rider
    }

    public string Name;
    public Type ItemType;
    // What to do to unlock this item?
    public Unlock UnlockBy = Unlock.None;
    // What ID will the IAP controller use to determine this IAP?
    public string ID;
    // Number of rewarded ads the user has watched so far
    public int RVCounter = 0;
    // Number of rewarded ads the user has to watch to unlock this up
    public int RVNeeded = 4;
    // How much must the user pay via currency to unlock this uniquely?
    public int CurrencyAmount;
    // Status of locking
    public bool Locked = true;
    public int Flips;
    public int OverallFlips;
    public int Score;
    public int OverallScore;
    public int Crashes;
    public int Unlocks;
    public int Level;
    // The image associated with this particular item
    public Sprite Sprite;
    // Character prefab, instantiated in game upon initialization
    public GameObject Prefab;

    /// <summary>
    /// Sort order puts None first, then the other unlock types by enum value. Within Currency it
    /// sorts by CurrencyAmount; any other shared type compares equal. A non-StoreItem argument
    /// throws InvalidCastException, and null throws on c.UnlockBy.
    /// </summary>
    public int CompareTo(object obj)
    {
        StoreItem c = (StoreItem)obj;
        if (UnlockBy == c.UnlockBy)
        {
            if (UnlockBy == Unlock.Currency)
            {
                if (CurrencyAmount < c.CurrencyAmount)
                    return -1;
                else if (CurrencyAmount == c.CurrencyAmount)
                    return 0;
                else
                    return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (UnlockBy == Unlock.None)
                return -1;
            else if (c.UnlockBy == Unlock.None)
                return 1;
            else
                return UnlockBy.CompareTo(c.UnlockBy);
        }
    }
}
