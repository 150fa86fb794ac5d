/*
 * Settings screen whose buttons forward to singleton controllers for purchase restore, the
 * leaderboard, vibration and the privacy dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreenController : MonoBehaviour
{
	[SerializeField] Button _toggleMusicButton;
	[SerializeField] Button _toggleHapticButton;
    [SerializeField] Sprite _hapticOnSprite;
    [SerializeField] Sprite _hapticOffSprite;
    [SerializeField] GameObject _privacyButton;
    [SerializeField] GDPRScreenController _privacyController;

    private void Awake()
    {
        string country = PreciseLocale.GetRegion();

        // Uses the same region test as GDPRScreenController.EngageGDPRQuiz, so the privacy button
        // shows only where the consent dialog would open.
        if (!SimpleLocalization.IsInCountryList(country))
		{
			_privacyButton.SetActive(false);
		}
    }

    #region Buttons
    /// <summary>
    /// 'Restore IAP' button
	/// </summary>
    public void ButtonRestoreIAP()
	{
        AdsController.Instance.OverrideFocusInterstitial = true;
		IAPController.Instance.RestorePurchases();
	}

	/// <summary>
	/// 'Leaderboard' button
	/// </summary>
	public void ButtonLeaderboard()
	{
		GameServicesController.Instance.ShowLeaderboard();
	}

	/// <summary>
	/// 'Haptic' button
	/// </summary>
	public void ButtonHaptic()
	{
        SettingsController.Instance.ToggleVibration();
	}

	/// <summary>
	/// 'Privacy' button
	/// </summary>
	public void ButtonPrivacy()
	{
        // Reopens the consent dialog, which withdraws consent until the user answers yes at step
        // 3.
        _privacyController.EngageGDPRQuiz();
	}
	#endregion
}
