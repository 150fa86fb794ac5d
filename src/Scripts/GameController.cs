/*
 * Runs the race lifecycle and broadcasts it through static events. Awake sets the frame rate,
 * raises OnAppStart and asks the level, track and racer managers to set up. StartGame, GameOver on
 * a crash, Revive, ResetGame and RaceEnd then update the _playing, _raceOver and _reviveAvailable
 * flags. All but RaceEnd raise a matching event after those flags are set. One audio source is
 * shared across these steps: the soundtrack starts on start and revive, and a crash plays its
 * sound while the music fades out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : MonoSingleton<GameController>
{
    public delegate void GameEvent();

    public static event GameEvent OnReset;
    public static event GameEvent OnStart;
    public static event GameEvent OnAppStart;
    public static event GameEvent OnLose;
    public static event GameEvent OnRevive;
    public static event GameEvent OnGameModeSwitch;

    public Transform _playerStartingPosition;
    public GameObject Player;

    [Space(10f), Header("Audio"), SerializeField]
    private AudioSource _audioSource;
    [SerializeField]
    private AudioClip _crashSFX;
    [SerializeField]
    private AudioClip _soundtrack;
    [SerializeField]
    private Image _fadeOutPanel;
    [SerializeField]
    private float _fadeOutTime = 0.3f;
    /// <summary>
    /// Public fields that other code can read and write. Playing exposes _playing read-only.
    /// </summary>
    public bool _raceOver = false;
    public bool _playing = false;

    bool _shouldFadeIn = false;
    bool _firstGameSinceAppLaunch = true;
    bool _reviveAvailable = true;

    GameMode _gameMode = GameMode.Levels;

    public bool Playing
    {
        get
        {
            return _playing;
        }
    }

    public bool ReviveAvailable
    {
        get
        {
            return _reviveAvailable;
        }
    }
    
    /// <summary>
    /// Setting the mode raises OnGameModeSwitch every time, even when the value doesn't change.
    /// </summary>
    public GameMode Mode
    {
        get
        {
            return _gameMode;
        }
        set
        {
            _gameMode = value;

            if (OnGameModeSwitch != null)
            {
                OnGameModeSwitch();
            }
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        
        Application.targetFrameRate = 60;

        // Raised before the manager setup below, so subscribers can't count on the level or track
        // being built yet.
        if (OnAppStart != null)
        {
            OnAppStart();
        }
        
        LevelController.Instance.OnStart();
        TrackManager.Instance.New();
        RacersManager.Instance.RaceSetup();
        
        Challenges.Instance.unlockedPrizesCheck();
        DistanceBar.Instance.SliderCheck();
    }

    private void OnEnable()
    {
        PlayerController.OnCrash += PlayerCrash;
    }

    private void OnDisable()
    {
        PlayerController.OnCrash -= PlayerCrash;
    }

    private void PlayerCrash()
    {
        GameOver(true);
        _audioSource.PlayOneShot(_crashSFX);
    }

    private void GameOver(bool disablePlayer = false)
    {
        // Only a call made while playing raises OnLose and switches screens. A later call only
        // runs the audio fade.
        if(_playing)
        {
            _playing = false;

            if (OnLose != null)
            {
                OnLose();
            }

            CanvasController.Instance.TransitionToGameOverScreen();
        }
        // The fade runs on every call. After 1 second it stops the clip, and it restarts the
        // soundtrack at full volume only if play resumed during the fade, e.g. a revive within
        // that second.
        _audioSource.DOFade(0, 1f).OnComplete(() =>
        {
            _audioSource.Stop();

            if (_playing)
            {
                _audioSource.clip = _soundtrack;
                _audioSource.volume = 1;
                _audioSource.Play();
            }
        });
    }
    public void ResetGame()
    {
        if (_shouldFadeIn)
        {
            _shouldFadeIn = false;
            _fadeOutPanel.DOFade(0f, 0.1f);
        }

        _reviveAvailable = true;

        // Velocity is zeroed along with the move, so the player keeps no momentum from before the
        // reset.
        Player.transform.position = _playerStartingPosition.transform.position;
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (OnReset != null)
        {
            OnReset();
        }

        DistanceBar.Instance.SliderCheck();
    }

    public void StartGame()
    {
        _playing = true;

        if (OnStart != null)
        {
            OnStart();
        }
        _audioSource.clip = _soundtrack;
        _audioSource.volume = 1;
        _audioSource.Play();

        DistanceBar.Instance.SliderCheck();

        RotationManager.Instance.RaceStart();

    }

    public void Revive()
    {
        _playing = true;
        _reviveAvailable = false;

        var pControl = Player.GetComponent<PlayerController>();
        pControl.GameReset();

        if (OnRevive != null)
        {
            OnRevive();
        }
        _audioSource.clip = _soundtrack;
        _audioSource.volume = 1;
        _audioSource.Play();

    }

     public void RaceEnd()
    {
        _raceOver = true;
        _playing = false;
        _reviveAvailable = true;
        // RacesWithoutUpgradingBike goes up only for a position below 4. PlayerPos 3 increments
        // it; 4 does not.
        if(PositionManager.Instance.PlayerPos<4)
        {
            PersistenceEngine.Instance.RacesWithoutUpgradingBike++;
        }
        // Level is incremented before it is read into level, so the leaderboard gets the new
        // value, e.g. finishing at level 5 reports 6.
        PersistenceEngine.Instance.Level++;
        StoreController.Instance.UpdateStore();
        StoreController.Instance.UpdateStore2();
        int level = PersistenceEngine.Instance.Level;
        Challenges.Instance.addScore();
        Challenges.Instance.unlockedPrizesCheck();
        StoreController.Instance.UpdateStore();
        StoreController.Instance.UpdateStore2();

        // Report leaderboard result
		if (NPBinding.GameServices.LocalUser.IsAuthenticated)
		{ 
            // Reported only for a signed-in user. The callback ignores both success and error.
            NPBinding.GameServices.ReportScoreWithGlobalID(GameServicesController.Instance.LeaderboardID, level, (bool _success, string _error) => {
            }
             );
        }
        CanvasController.Instance.TransitionToRaceEndScreen();
    }
}
