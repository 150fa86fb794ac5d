using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Counters carried inside PlayerData. Stats returns a copy, so change a local copy and assign it
/// back through Stats to persist it.
/// </summary>
[System.Serializable]
public struct GameStats
{
    public int Highscores;
    public int Missions;
    public int SlowMos;
    public int Games;
    public int ConsecutiveDays;
    public int Revives;
    public int Speed;
    public int Boost;
    public int Tricks;
    public int Offline;
    public int ScoreOverall;
    public int Level;

    /// <summary>
    /// Every parameter is optional. scoreOverall comes before speed here, unlike the field order,
    /// so positional calls must follow this list.
    /// </summary>
    public GameStats (int highscores = (0), int missions = (0), int slowMos = (0), int games = (0), int consecutiveDays = (0), int revives = (0), int scoreOverall = 0, int speed = (0), int boost = 0, int tricks = 0, int offline = 0, int level = 0)
    {
        Highscores = highscores;
        Missions = missions;
        SlowMos = slowMos;
        Games = games;
        ConsecutiveDays = consecutiveDays;
        Revives = revives;
        ScoreOverall = scoreOverall;
        Speed = speed;
        Boost = boost;
        Tricks = tricks;
        Offline = offline;
        Level = level;
    }
}

/// <summary>
/// Holds the player's saved progress. Every property setter except StoreItems calls Save, which
/// rewrites the whole file, so each assignment costs one full write.
/// </summary>
public class PersistenceEngine : MonoSingleton<PersistenceEngine>
{
    public delegate void DataEvent (int value);

    public static event DataEvent OnCurrencyChange;
    public static event DataEvent OnRewardedVideoView;
    public static event DataEvent OnInterstitialView;
    [SerializeField] private string _chosenItem = "default";
    [SerializeField] private string _chosenRider = "default";
    public string ChosenItem { get { return _chosenItem; } set { _chosenItem = value; Save (); } }
    public string ChosenRider { get { return _chosenRider; } set { _chosenRider = value; Save (); } }
    [SerializeField] private int _highScore;
    [SerializeField] private int _OverallFlips;
    [SerializeField] private int _OverallScore;
    [SerializeField] private int _OverallCrash;
    [SerializeField] private int _OverallBikes;
    [SerializeField] private int _OverallRiders;
    [SerializeField] private int _racesWithoutUpgradingBike;
    [SerializeField] private int _Speed;
    [SerializeField] private int _Boost;
    [SerializeField] private int _Tricks;
    [SerializeField] private int _Level;
    [SerializeField] private int _Offline;
    public int HighScore { get { return _highScore; } set { _highScore = value; Save (); } }
    public int OverallFlips { get { return _OverallFlips; } set { _OverallFlips = value; Save (); } }
    public int OverallScore { get { return _OverallScore; } set { _OverallScore = value; Save (); } }
    public int OverallCrash { get { return _OverallCrash; } set { _OverallCrash = value; Save (); } }

    /// <summary>
    /// Counts entries whose Locked is false. Returns zero for an empty dictionary.
    /// </summary>
    public int CountUnlockedItems ()
    {
        int countUnlocked = 0;
        foreach (KeyValuePair<string, StoreItemData> kvp in _storeItems)
        {
            if (!kvp.Value.Locked)
            {
                countUnlocked++;
            }
        }
        return countUnlocked;
    }
    public int OverallBikes { get { return _OverallBikes; } set { _OverallBikes = value; Save (); } }
    public int OverallRiders { get { return _OverallRiders; } set { _OverallRiders = value; Save (); } }
    public int RacesWithoutUpgradingBike { get { return _racesWithoutUpgradingBike; } set { _racesWithoutUpgradingBike = value; Save (); } }
    public int Speed { get { return _Speed; } set { _Speed = value; Save (); } }
    public int Boost { get { return _Boost; } set { _Boost = value; Save (); } }
    public int Tricks { get { return _Tricks; } set { _Tricks = value; Save (); } }
    public int Level { get { return _Level; } set { _Level = value; Save (); } }
    public int Offline { get { return _Offline; } set { _Offline = value; Save (); } }

    [SerializeField] private int _currency;
    public int Currency
    {
        get { return _currency; }
        set
        {
            _currency = value;
            Save ();
            // The value is saved before listeners are notified, so handlers always see the stored
            // amount.
            if (OnCurrencyChange != null)
            {
                OnCurrencyChange (_currency);
            }
        }
    }

    [SerializeField] private bool _resetPlayerData;
    [SerializeField] private int _rewardedVideosCompleted;
    [SerializeField] private int _interstitialViews;

    /// <summary>
    /// Field initializers are the values kept when no save file exists, because Load then changes
    /// nothing.
    /// </summary>
    [SerializeField] private GameStats _stats = new GameStats ();
    public GameStats Stats
    {
        get { return _stats; }
        set { _stats = value; Save (); }
    }

    [SerializeField] private DateTime _lastPlayDate = DateTime.Now;
    public DateTime LastPlayDate { get { return _lastPlayDate; } set { _lastPlayDate = value; Save (); } }

    [SerializeField] private DateTime _LastOnGame = DateTime.Now;
    public DateTime LastOnGame { get { return _LastOnGame; } set { _LastOnGame = value; Save (); } }

    private Dictionary<string, StoreItemData> _storeItems = new Dictionary<string, StoreItemData> ();
    /// <summary>
    /// Unlike the other setters this one doesn't save, so callers must call Save themselves.
    /// </summary>
    public Dictionary<string, StoreItemData> StoreItems { get { return _storeItems; } set { _storeItems = value; } }
    public int RewardedVideosCompleted { get { return _rewardedVideosCompleted; } }
    public int InterstitialsViews { get { return _interstitialViews; } }
    /// <summary>
    /// Stays DateTime.MinValue until assigned or loaded.
    /// </summary>
    [SerializeField] private DateTime _installDate = new DateTime ();
    public DateTime InstallDate { get { return _installDate; } set { _installDate = value; Save (); } }
    [SerializeField] private int _dailyRewardPosition;
    public int DailyRewardPosition { get { return _dailyRewardPosition; } set { _dailyRewardPosition = value; Save (); } }
    [SerializeField] private DateTime _dailyRewardLastDate;
    public DateTime DailyRewardLastDate { get { return _dailyRewardLastDate; } set { _dailyRewardLastDate = value; Save (); } }
    [SerializeField] private string _dailyRewardLocalNotificationID = string.Empty;
    public string DailyRewardLocalNotificationID { get { return _dailyRewardLocalNotificationID; } set { _dailyRewardLocalNotificationID = value; Save (); } }
    [SerializeField] private string _offlineEarningsLocalNotificationID = string.Empty;
    public string OfflineEarningsLocalNotificationID { get { return _offlineEarningsLocalNotificationID; } set { _offlineEarningsLocalNotificationID = value; Save (); } }
    [SerializeField] private int _dailyRewardNotificationOpenCount;
    public int DailyRewardNotificationOpenCount { get { return _dailyRewardNotificationOpenCount; } set { _dailyRewardNotificationOpenCount = value; Save (); } }
    [SerializeField] private int _offlineEarningsNotificationOpenCount;
    public int OfflineEarningsNotificationOpenCount { get { return _offlineEarningsNotificationOpenCount; } set { _offlineEarningsNotificationOpenCount = value; Save (); } }

    protected override void Awake ()
    {
        base.Awake ();
        // Load can replace _storeItems with a null from the file, so the null check must run after
        // it.
        Load ();
        if (_storeItems == null)
        {
            _storeItems = new Dictionary<string, StoreItemData> ();
        }
    }

    private void OnEnable ()
    {
        // The IronSource events are static, so handlers are removed in OnDisable to stop a
        // disabled instance from counting ads.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoCompleted;
        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialAdClosed;
    }

    private void OnDisable ()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoCompleted;
        IronSourceEvents.onInterstitialAdClosedEvent -= OnInterstitialAdClosed;
    }

    /// <summary>
    /// Copies every persisted field into a fresh PlayerData. A new field needs a line here and in
    /// Load, or it silently resets.
    /// </summary>
    public void Save ()
    {
        BinaryFormatter _binaryFormatter = new BinaryFormatter ();
        // File.Create replaces any previous contents of the file.
        FileStream _fileStream = File.Create (Application.persistentDataPath + "/playerInfo.dat");
        PlayerData _data = new PlayerData ();
        _data.HighScore = _highScore;
        _data.Currency = _currency;
        _data.ChosenItem = _chosenItem;
        _data.ChosenRider = _chosenRider;
        _data.Stats = _stats;
        // The round-trip "O" format pairs with RoundtripKind parsing in Load, keeping the date and
        // its DateTimeKind intact.
        _data.InstallDate = _installDate.ToString ("O");
        _data.LastPlayDate = _lastPlayDate.ToString ("O");
        _data.StoreItems = _storeItems;
        _data.Offline = _Offline;
        _data.Tricks = _Tricks;
        _data.Boost = _Boost;
        _data.Speed = _Speed;
        _data.Level = _Level;
        _data.OverallScore = _OverallScore;
        _data.OverallRiders = _OverallRiders;
        _data.OverallFlips = _OverallFlips;
        _data.OverallCrash = _OverallCrash;
        _data.OverallBikes = _OverallBikes;
        // LastOnGame is stored as a DateTime, unlike the other dates, which are stored as strings.
        _data.LastOnGame = _LastOnGame;
        _data.DailyRewardLastDate = _dailyRewardLastDate.ToString ("O");
        _data.DailyRewardPosition = _dailyRewardPosition;
        _data.RacesWithoutUpgradingBike = _racesWithoutUpgradingBike;
        _data.OfflineEarningsLocalNotificationID = _offlineEarningsLocalNotificationID;
        _data.DailyRewardLocalNotificationID = _dailyRewardLocalNotificationID;
        _data.OfflineEarningsNotificationOpenCount = _offlineEarningsNotificationOpenCount;
        _data.DailyRewardNotificationOpenCount = _dailyRewardNotificationOpenCount;
        _data.RewardedVideosCompleted = _rewardedVideosCompleted;
        _data.InterstitialViews = _interstitialViews;
        _binaryFormatter.Serialize (_fileStream, _data);
        _fileStream.Close ();
    }

    /// <summary>
    /// Does nothing when no file exists, so the field initializers stay in effect.
    /// </summary>
    private void Load ()
    {
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter _binaryFormatter = new BinaryFormatter ();
            FileStream _fileStream = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            PlayerData _data = (PlayerData) _binaryFormatter.Deserialize (_fileStream);
            _fileStream.Close ();
            _highScore = _data.HighScore;
            _currency = _data.Currency;
            _chosenItem = _data.ChosenItem;
            _chosenRider = _data.ChosenRider;
            _stats = _data.Stats;
            // DateTime.Parse throws on a null string, so each date string must be present in the
            // file.
            _installDate = DateTime.Parse (_data.InstallDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            _lastPlayDate = DateTime.Parse (_data.LastPlayDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            // May be null if the file holds none; Awake replaces a null with an empty dictionary.
            _storeItems = _data.StoreItems;
            _Offline = _data.Offline;
            _Tricks = _data.Tricks;
            _Boost = _data.Boost;
            _Speed = _data.Speed;
            _Level = _data.Level;
            _OverallBikes = _data.OverallBikes;
            _OverallCrash = _data.OverallCrash;
            _OverallFlips = _data.OverallFlips;
            _OverallRiders = _data.OverallRiders;
            _OverallScore = _data.OverallScore;
            _LastOnGame = _data.LastOnGame;
            _dailyRewardLastDate = DateTime.Parse (_data.DailyRewardLastDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            _dailyRewardPosition = _data.DailyRewardPosition;
            _racesWithoutUpgradingBike = _data.RacesWithoutUpgradingBike;
            _offlineEarningsLocalNotificationID = _data.OfflineEarningsLocalNotificationID;
            _dailyRewardLocalNotificationID = _data.DailyRewardLocalNotificationID;
            _dailyRewardNotificationOpenCount = _data.DailyRewardNotificationOpenCount;
            _offlineEarningsNotificationOpenCount = _data.OfflineEarningsNotificationOpenCount;
            _rewardedVideosCompleted = _data.RewardedVideosCompleted;
            _interstitialViews = _data.InterstitialViews;
            Resources.UnloadUnusedAssets ();
        }
    }

    /// <summary>
    /// Counts each closed interstitial and persists the count before notifying listeners.
    /// </summary>
    private void OnInterstitialAdClosed ()
    {
        _interstitialViews++;
        Save ();
        if (OnInterstitialView != null)
        {
            OnInterstitialView (_interstitialViews);
        }
    }

    private void OnRewardedVideoCompleted (IronSourcePlacement placement)
    {
        _rewardedVideosCompleted++;
        Save ();
        if (OnRewardedVideoView != null)
        {
            OnRewardedVideoView (_rewardedVideosCompleted);
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unknown id, unlike StoreItemAddRVCounter.
    /// Writing the entry back keeps the change when StoreItemData is a value type.
    /// </summary>
    public void StoreItemAddAchievementCounter (string id, int value = 1)
    {
        StoreItemData _data = _storeItems[id];
        _data.RVCounter += value;
        _storeItems[id] = _data;
        Save ();
    }

    public void StoreItemUnlock (string id)
    {
        StoreItemData _data = _storeItems[id];
        _data.Locked = false;
        _storeItems[id] = _data;
        Save ();
    }

    /// <summary>
    /// True when any item has four or more RVCounter views and is still locked. False for an empty
    /// dictionary.
    /// </summary>
    public bool IsItemUnlockedButNotClaimed ()
    {
        foreach (KeyValuePair<string, StoreItemData> kvp in _storeItems)
        {
            if (kvp.Value.RVCounter >= 4)
            {
                if (kvp.Value.Locked)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An unknown id is ignored and nothing is saved.
    /// </summary>
    public void StoreItemAddRVCounter (string id)
    {
        if (!_storeItems.ContainsKey (id))
        {
            return;
        }

        StoreItemData _data = _storeItems[id];
        _data.RVCounter++;
        _storeItems[id] = _data;
        Save ();
    }
}

/// <summary>
/// The shape written to disk by BinaryFormatter, which matches fields by name. Renaming or retyping
/// a field changes what existing files load into.
/// </summary>
[System.Serializable]
class PlayerData
{
    public int HighScore;
    public int Currency;
    public int Speed;
    public int Boost;
    public int Tricks;
    public int Offline;
    public int Level;
    public int OverallCrash;
    public int OverallScore;
    public int OverallFlips;
    public int OverallBikes;
    public int OverallRiders;
    /// <summary>
    /// These defaults only apply to a new instance. Save always overwrites them.
    /// </summary>
    public string ChosenItem = "default";
    public string ChosenRider = "default";
    public GameStats Stats = new GameStats ();
    public string InstallDate;
    public string LastPlayDate;
    public DateTime LastOnGame;
    public Dictionary<string, StoreItemData> StoreItems = new Dictionary<string, StoreItemData> ();
    public string DailyRewardLastDate;
    public int DailyRewardPosition;
    public int RacesWithoutUpgradingBike;
    public string DailyRewardLocalNotificationID;
    public string OfflineEarningsLocalNotificationID;
    public int OfflineEarningsNotificationOpenCount;
    public int DailyRewardNotificationOpenCount;
    public int RewardedVideosCompleted;
    public int InterstitialViews;
}
