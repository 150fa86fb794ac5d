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

        if (OnAppStart != null)
        {
            OnAppStart();
        }
        
        MonoSingleton<LevelController>.Instance.OnStart();
        MonoSingleton<TrackManager>.Instance.New();
        MonoSingleton<RacersManager>.Instance.RaceSetup();
        
        MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();
        MonoSingleton<DistanceBar>.Instance.SliderCheck();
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
        if(_playing)
        {
            _playing = false;

            if (OnLose != null)
            {
                OnLose();
            }

            MonoSingleton<CanvasController>.Instance.TransitionToGameOverScreen();
        }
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

        Player.transform.position = _playerStartingPosition.transform.position;
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (OnReset != null)
        {
            OnReset();
        }

        MonoSingleton<DistanceBar>.Instance.SliderCheck();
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

        MonoSingleton<DistanceBar>.Instance.SliderCheck();

        MonoSingleton<RotationManager>.Instance.RaceStart();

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
        if(MonoSingleton<PositionManager>.Instance.PlayerPos<4)
        {
            MonoSingleton<PersistenceEngine>.Instance.RacesWithoutUpgradingBike++;
        }
        MonoSingleton<PersistenceEngine>.Instance.Level++;
        MonoSingleton<StoreController>.Instance.UpdateStore();
        MonoSingleton<StoreController>.Instance.UpdateStore2();
        int level = MonoSingleton<PersistenceEngine>.Instance.Level;
        MonoSingleton<Challenges>.Instance.addScore();
        MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();
        MonoSingleton<StoreController>.Instance.UpdateStore();
        MonoSingleton<StoreController>.Instance.UpdateStore2();

        // Report leaderboard result
		if (NPBinding.GameServices.LocalUser.IsAuthenticated)
		{ 
            NPBinding.GameServices.ReportScoreWithGlobalID(MonoSingleton<GameServicesController>.Instance.LeaderboardID, level, (bool _success, string _error) => {
            }
             );
        }
        MonoSingleton<CanvasController>.Instance.TransitionToRaceEndScreen();
    }
}
