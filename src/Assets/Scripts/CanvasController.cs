/*
 * Switches the game's full-screen UI panels so that one main screen is tracked in _currentScreen
 * at a time. Awake takes each panel's GameObject from its controller, shows only the title screen
 * and top bar, and turns on the idle check with a 60 timeout. Other scripts call the public
 * Transition and Open methods through the singleton Instance, and most of them go through
 * ManageScreens. The splash screen's OnClose event starts the launch chain: daily reward first,
 * else offline reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoSingleton<CanvasController> {

    [SerializeField] private TitleScreenController _titleScreenController;
    [SerializeField] private ContinueScreenController _continueScreenController;
    [SerializeField] private StoreScreenController _storeScreenController;

    [SerializeField] private DailyRewardScreenController _dailyRewardScreenController;
    [SerializeField] private OfflineTimer _OfflineRewardScreenController;
    [SerializeField] private NoRVScreenController _noRVScreenController;
    [SerializeField] private RaceEndScreenController _raceEndScreenController;
    [SerializeField] private RaceCrashScreenController _raceCrashScreenController;
    [SerializeField] private CurrencySpreadEffect _currencyEffect;

    [SerializeField] private GameObject _gameplayScreen;
    [SerializeField] private GameObject _processingScreen;

    [SerializeField] private GameController _gameController;
    [SerializeField] private GameObject _topBar;

    private GameObject _titleScreen;
    private GameObject _continueScreen;
    private GameObject _storeScreen;
    private GameObject _dailyRewardScreen;
    private GameObject _offlineRewardScreen;
    private GameObject _noRVScreen;
    private GameObject _raceEndScreen;
    private GameObject _raceCrashScreen;

    private MenuController _currentActiveController;
    /// <summary>
    /// ManageScreens hides this panel on the next switch. It starts as the title screen and must
    /// not be null, because ManageScreens calls SetActive on it without a check.
    /// </summary>
    private GameObject _currentScreen;

    public CurrencySpreadEffect CurrencyAnimation { get { return _currencyEffect; } }
    public bool InMainMenu;
    [HideInInspector] public TitleScreenController TitleScreen { get { return _titleScreenController; } }


    protected override void Awake() {
        base.Awake();
        CurrencyAnimation.Initialize();

        IdleCheck.Timeout = 60;
        IdleCheck.Enabled = true;

        _titleScreen = _titleScreenController.gameObject;
        _titleScreen.SetActive(true);

        _continueScreen = _continueScreenController.gameObject;
        _continueScreen.SetActive(false);

        _storeScreen = _storeScreenController.gameObject;
        _storeScreen.SetActive(false);

        _noRVScreen = _noRVScreenController.gameObject;
        _noRVScreen.SetActive(false);

        _dailyRewardScreen = _dailyRewardScreenController.gameObject;

        _offlineRewardScreen = _OfflineRewardScreenController.gameObject;

        _dailyRewardScreen.SetActive(false);
        _dailyRewardScreen.SetActive(false);

        _raceEndScreen = _raceEndScreenController.gameObject;
        _raceEndScreen.SetActive(false);

        _raceCrashScreen = _raceCrashScreenController.gameObject;
        _raceCrashScreen.SetActive(false);

        _gameplayScreen.SetActive(false);
        _processingScreen.SetActive(false);

        _currentScreen = _titleScreen;
        _topBar.SetActive(true);
    }

    /// <summary>
    /// The canvas subscribes only while enabled and unsubscribes in OnDisable, so a disabled canvas
    /// ignores the static splash event.
    /// </summary>
    void OnEnable() {
        FakeSplashScreenController.OnClose += OpenDailyRewardScreen;
    }

    void OnDisable() {
        FakeSplashScreenController.OnClose -= OpenDailyRewardScreen;
    }

    private void LevelCompleted() {
        _titleScreenController.SetupLevelComplete();
    }

    /// <summary>
    /// Hides the old panel before showing the new one, so its OnDisable runs before the new panel's
    /// OnEnable. If screen is already current, it is turned off and on again, which reruns its
    /// OnEnable.
    /// </summary>
    private void ManageScreens(GameObject screen) {
        _currentScreen.SetActive(false);
        _currentScreen = screen;
        _currentScreen.SetActive(true);

       
    }

    /// <summary>
    /// Delayed variant, run as a coroutine. The new panel shows at once, and the old one stays
    /// visible for delay seconds (0.5 by default) before it is hidden, so both overlap for that
    /// time.
    /// </summary>
    private IEnumerator ManageScreens(GameObject screen, float delay=0.5f) {
        screen.SetActive(true);
        yield return new WaitForSeconds(delay);
        _currentScreen.SetActive(false);
        _currentScreen = screen;
    }



/// <summary>
/// The daily reward takes priority. The offline reward opens only when no daily reward is due, and
/// if neither is due the title screen stays as it is.
/// </summary>
private void OpenDailyRewardScreen() {
        if(_dailyRewardScreenController.ShouldEnable()) {
            ManageScreens(_dailyRewardScreen);
        } else  if (_OfflineRewardScreenController.ShouldEnable()) {
            ManageScreens(_offlineRewardScreen);
        }
    }

    private void OpenHourRewardScreen() {
        if(_OfflineRewardScreenController.ShouldEnable()) {
            ManageScreens(_offlineRewardScreen);
        }
    }

    /// <summary>
    /// With no offline reward due, this falls back to the title screen and turns the top bar back
    /// on.
    /// </summary>
    public void OpenOfflineRewardScreen() {
        if (_OfflineRewardScreenController.ShouldEnable()) {
            ManageScreens(_offlineRewardScreen);
        } else {
            ManageScreens(_titleScreen);
            _topBar.SetActive(true);
        }
    }

    public void TransitionToTitleScreen() {
        _topBar.SetActive(true);
        GameController.Instance.ResetGame();
        InMainMenu = true;

        ManageScreens(_titleScreen);
        IdleCheck.Enabled = true;
        IdleCheck.ReportAction();
        
    }

    public void TransitionToGameOverScreen() {
        ManageScreens(_continueScreen);
    }

    public void TransitionToRaceEndScreen() {
        ManageScreens(_raceEndScreen);
    }

    public void TransitionToRaceCrashScreen() {
        ManageScreens(_raceCrashScreen);
    }

    public void TransitionToStoreScreen() {
        ManageScreens(_storeScreen);
        _topBar.SetActive(false);
    }

    /// <summary>
    /// Idle checking stays off for the whole run. TransitionToTitleScreen and
    /// ProcessingScreenStatus(false) turn it back on.
    /// </summary>
    public void TransitionToGame() {
        ManageScreens(_gameplayScreen);
        _gameController.StartGame();
        IdleCheck.Enabled = false;
    }

    public void TransitionToGame2() {

     
        StartCoroutine(ManageScreens(_gameplayScreen, 0.5f));
        _gameController.StartGame();
        IdleCheck.Enabled = false;
    }
    public void TransitionToRevivedGame() {
        ManageScreens(_gameplayScreen);
        _gameController.Revive();
    }

    /// <summary>
    /// This overlay is toggled directly, without ManageScreens, so _currentScreen stays unchanged.
    /// </summary>
    public void ShowNoRVWindow() {
        _noRVScreen.SetActive(true);
    }

    public void HideNoRVWindow() {
        _noRVScreen.SetActive(false);
    }

    public void ProcessingScreenStatus(bool status) {
        IdleCheck.Enabled = !status;
        _processingScreen.SetActive(status);
    }
}
