/*
 * Loads the music, ads, first-game and vibration flags from PlayerPrefs at startup and writes them
 * back whenever they change. Music also pauses or unpauses the global AudioListener. An IAP
 * purchase turns ads off and the first game over clears the first-game flag, each saved at once.
 */
using UnityEngine;

public class SettingsController : MonoSingleton<SettingsController>
{
    #region Privates
    /// <summary>
    /// Music is on?
    /// </summary>
    private bool _music;
    /// <summary>
    /// Ads are... on?
    /// </summary>
    private bool _ads;
    /// <summary>
    /// Is this the first game played?
    /// </summary>
    public bool _firstGame;
    /// <summary>
    /// Vibration is on?
    /// </summary>
    private bool _vibration;
    #endregion

    public bool Music { get { return _music; } }
    public bool Ads { get { return _ads; } }
    public bool FirstGame { get { return _firstGame; } }
    public bool Vibration { get { return _vibration; } }

    protected override void Awake()
    {
        base.Awake();

        // A missing key reads as 1, so every setting starts on for a fresh install.
        _music = PlayerPrefs.GetInt("Music", 1) == 1 ? true : false;
        _ads = PlayerPrefs.GetInt("Ads", 1) == 1 ? true : false;
        _firstGame = PlayerPrefs.GetInt("FirstGame", 1) == 1 ? true : false;
        _vibration = PlayerPrefs.GetInt("Vibration", 1) == 1 ? true : false;

        ConfigureMusic();
        ConfigureVibration();
    }

    private void OnEnable()
    {
        IAPController.OnIAPPurchase += NoAdsPurchase;
        GameController.OnLose += HasPlayed;
    }

    private void OnDisable()
    {
        IAPController.OnIAPPurchase -= NoAdsPurchase;
        GameController.OnLose -= HasPlayed;
    }

    void ConfigureMusic()
    {
        if (_music)
        {
            PlayerPrefs.SetInt("Music", 1);
            // AudioListener.pause silences all game audio, not only music.
            AudioListener.pause = false;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            AudioListener.pause = true;
        }

        PlayerPrefs.Save();
    }

    void ConfigureVibration()
    {
        if (_vibration)
        {
            PlayerPrefs.SetInt("Vibration", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Vibration", 0);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Toggle Music setting.
    /// </summary>
    public void ToggleMusic()
    {
        _music = !_music;
        
        ConfigureMusic();
    }

    /// <summary>
    /// Toggle Vibration setting.
    /// </summary>
    public void ToggleVibration()
    {
        _vibration = !_vibration;

        ConfigureVibration();
    }

    /// <summary>
    /// Remove Ads.
    /// </summary>
    public void RemoveAds()
    {
        _ads = false;

        PlayerPrefs.SetInt("Ads", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Removes ads if user purchased them.
    /// </summary>
    /// <param name="id"> product id purchased </param>
    void NoAdsPurchase(string id)
    {
        // Any purchased product id removes ads; the id is not checked.
        RemoveAds();
    }

    void HasPlayed()
    {
        _firstGame = false;
        
        // Runs on every game over, so the first loss permanently marks the first game as played.
        PlayerPrefs.SetInt("FirstGame", 0);
        PlayerPrefs.Save();
    }
}
