/*
 * Sends analytics events. It initialises the analytics SDK at startup and listens to purchase and
 * game lifecycle events to log business and progression events. Public button methods log design
 * events named by colon-separated paths. Mode-dependent names are chosen from GameController.Mode
 * at the moment each call runs.
 */
using VoxelBusters.NativePlugins;
using GameAnalyticsSDK;


public class AnalyticsEvents : MonoSingleton<AnalyticsEvents>
{
    protected override void Awake()
    {
        base.Awake();

        // Initialised in Awake, which Unity runs before OnEnable on the same object, so the SDK is
        // ready before the handlers that send events are subscribed.
        GameAnalytics.Initialize();
    }

    #region Subscribe and Unsubscribe Events from IAPController
    private void OnEnable()
    {
        IAPController.OnIAPPurchase += IAPPurchase;
        IAPController.OnIAPRequest += IAPRequest;

        GameController.OnStart += GameStart;
        GameController.OnLose += ProcessDeaths;
    }

    private void OnDisable()
    {
        IAPController.OnIAPPurchase -= IAPPurchase;
        IAPController.OnIAPRequest -= IAPRequest;

        GameController.OnStart -= GameStart;
        GameController.OnLose -= ProcessDeaths;
    }
    #endregion

    #region IAP Events
    private void IAPPurchase(string id)
    {
        // Every completed purchase logs the same currency, amount, item type and cart label; only
        // the product id varies.
        GameAnalytics.NewBusinessEventGooglePlay("USD", 199, "RemoveAds", id, "settings");

    }

    private void IAPRequest(string id)
    {
        GameAnalytics.NewDesignEvent("Button:RemoveAds");
    }
    #endregion

    #region Game Events
    /// <summary>
    /// Endless runs are reported under one progression name. Level runs add the current level as a
    /// second tier, e.g. level 7 gives "LevelsMode" with "7".
    /// </summary>
    private void GameStart()
    {
        if (GameController.Instance.Mode == GameMode.Endless)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "EndlessMode");
        }
        else
        {   
            int level = LevelController.Instance.CurrentLevel;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "LevelsMode", level.ToString());
        }
    }

    /// <summary>
    /// Only endless runs are marked complete, with the current score attached. A loss in level mode
    /// sends nothing here.
    /// </summary>
    private void ProcessDeaths()
    {
        if (GameController.Instance.Mode == GameMode.Endless)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "EndlessMode", ScoreController.Instance.CurrentScore);
        }
    }
    #endregion

    #region Events

    public void ButtonStore()
    {
        GameAnalytics.NewDesignEvent("Button:Store");
    }

    public void ButtonEndlessMode()
    {
        GameAnalytics.NewDesignEvent("Button:EndlessMode");
    }

    public void ButtonLevelsMode()
    {
        GameAnalytics.NewDesignEvent("Button:LevelsMode");
    }

    public void ButtonSettings()
    {
        GameAnalytics.NewDesignEvent("Button:Settings");
    }

    public void ButtonShare()
    {
        GameAnalytics.NewDesignEvent("Button:Share");
    }

    public void ButtonInstagram()
    {
        GameAnalytics.NewDesignEvent("Button:Instagram");
    }

    /// <summary>
    /// The same button is logged as separate events per mode, so the two can be counted apart.
    /// </summary>
    public void ButtonContinue()
    {
        if (GameController.Instance.Mode == GameMode.Endless)
        {
            GameAnalytics.NewDesignEvent("Button:Continue:EndlessMode");
        }
        else
        {
            GameAnalytics.NewDesignEvent("Button:Continue:LevelsMode");
        }
    }

     public void ButtonNoThanks()
    {
        if (GameController.Instance.Mode == GameMode.Endless)
        {
            GameAnalytics.NewDesignEvent("Button:NoThanks:EndlessMode");
        }
        else
        {
            GameAnalytics.NewDesignEvent("Button:NoThanks:LevelsMode");
        }
    }
    
    /// <summary>
    /// The name gets the "Unlock:" prefix, so "Red" is logged as "Unlock:Red".
    /// </summary>
    public void UnlockEvent(string name)
    {
        GameAnalytics.NewDesignEvent("Unlock:" + name);
    }
    
    #endregion
}
