/*
 * Runs a three-step consent dialog and switches the game's analytics, tracking and ad settings to
 * match the answer. Awake reads the stored opt-in status from PlayerPrefs: a stored opt-in or
 * opt-out is applied at once, and any other value opens the dialog through EngageGDPRQuiz.
 * EngageGDPRQuiz shows the dialog only when the device region is in the localization country list,
 * and otherwise grants consent without showing it. Step 1 leads to step 3 on yes or to step 2 on
 * no, and tick marks are reloaded from PlayerPrefs as steps change. The final buttons store the
 * status, shrink the step with a short tween, and close the window.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GDPRScreenController : MenuController
{
	/// <summary>
	/// The controllers and the init object under this header are switched by ProvideConsent and
	/// RemoveConsent without null checks, so each must be assigned.
	/// </summary>
	[Header("Services")]
	[SerializeField] FacebookController _facebookController;
    [SerializeField] OneSignalController _oneSignalController;
    [SerializeField] TenjinController _tenjinController;
    [SerializeField] GameObject _gameAnalyticsInitObject;
    [SerializeField] IronSourceController _ironSourceController;
    [SerializeField] GameObject _mainWindow;
    [Header("Step 1")]
    [SerializeField] GameObject _step1;
    [SerializeField] Text _step1TitleText;
    [SerializeField] Text _step1Description1Text;
    [SerializeField] Text _step1Description2Text;
    [SerializeField] Text _step1YesText;
    [SerializeField] GameObject _step1YesTick;
    [SerializeField] Text _step1NoText;
    [SerializeField] GameObject _step1NoTick;
    [SerializeField] Text _step1MoreInfoText;
    [Header("Step 2")]
    [SerializeField] GameObject _step2;
    [SerializeField] Text _step2TitleText;
    [SerializeField] Text _step2DescriptionText;
    [SerializeField] Text _step2IUnderstandText;
    [SerializeField] GameObject _step2IUnderstandTick;
    [SerializeField] Text _step2BackText;
    [Header("Step 3")]
    [SerializeField] GameObject _step3;
    [SerializeField] Text _step3TitleText;
    [SerializeField] Text _step3Description1Text;
    [SerializeField] Text _step3Description2Text;
    [SerializeField] Text _step3NoticeText;
    [SerializeField] Text _step3YesText;
    [SerializeField] GameObject _step3YesTick;
    [SerializeField] Text _step3NoText;
    [SerializeField] GameObject _step3NoTick;
    [SerializeField] Text _step3MoreInfoText;
    [SerializeField] GameObject _closeButton;

    /// <summary>
    /// The stored answer as read in Awake. It is not refreshed when buttons later write a new
    /// status, and only Awake branches on it.
    /// </summary>
    OptinStatus _optinStatus;
    /// <summary>
    /// The region code is read once in Awake and used both for the country-list check and as the
    /// target of every Translate call.
    /// </summary>
    string _country;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        _mainWindow.SetActive(false);

        // A missing key yields None (0). Any stored value other than 1 or 2, including that
        // default, falls through to the quiz branch.
        _optinStatus = (OptinStatus)PlayerPrefs.GetInt("OptinStatus", (int)OptinStatus.None);

        _country = PreciseLocale.GetRegion();

        if (_optinStatus == OptinStatus.Optin)
		{
			ProvideConsent();
		}
        else if (_optinStatus == OptinStatus.Optout)
		{
			RemoveConsent();
		}
        else
		{
			EngageGDPRQuiz();
		}
    }

    void ProcessRepliesTicks()
	{
		// Reads the status fresh rather than from _optinStatus, so the ticks reflect answers saved
		// since Awake. While no final answer is stored, every tick is hidden even if step keys
		// were written; for example, after step 1 Yes on first launch the tick stays off.
		OptinStatus optinStatus = (OptinStatus)PlayerPrefs.GetInt("OptinStatus", (int)OptinStatus.None);
		
		if (optinStatus == OptinStatus.None)
		{
			_step1YesTick.SetActive(false);
			_step1NoTick.SetActive(false);

			_step2IUnderstandTick.SetActive(false);

			_step3YesTick.SetActive(false);
			_step3NoTick.SetActive(false);
		}
		else
		{
			// Each key counts as ticked only when it holds exactly 1, and absent keys default to
			// 0.
			int step1Yes = PlayerPrefs.GetInt("GDPRStep1Yes", 0);
			_step1YesTick.SetActive(step1Yes == 1);

			int step1No = PlayerPrefs.GetInt("GDPRStep1No", 0);
			_step1NoTick.SetActive(step1No == 1);

			int step2IUnderstand = PlayerPrefs.GetInt("GDPRStep2IUnderstand", 0);
			_step2IUnderstandTick.SetActive(step2IUnderstand == 1);

			int step3Yes = PlayerPrefs.GetInt("GDPRStep3Yes", 0);
			_step3YesTick.SetActive(step3Yes == 1);

			int step3No = PlayerPrefs.GetInt("GDPRStep3No", 0);
			_step3NoTick.SetActive(step3No == 1);
		}
	}

	/// <summary>
	/// Turns off Unity Analytics collection and performance reporting, and disables the tracking
	/// controllers and the analytics init object. The ad controller stays enabled with targeted ads
	/// off.
	/// </summary>
	void RemoveConsent()
    {
        // analytics OFF
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        Analytics.limitUserTracking = true;
        UnityEngine.Analytics.PerformanceReporting.enabled = false;

        // facebook OFF
        _facebookController.enabled = false;

        // tenjin OFF
        _tenjinController.enabled = false;

        _ironSourceController.TargetedAds = false;
        _ironSourceController.enabled = true;

        _gameAnalyticsInitObject.SetActive(false);
    }

    /// <summary>
    /// Mirrors RemoveConsent with every flag reversed. The ad controller is enabled in both
    /// methods, and only TargetedAds differs.
    /// </summary>
    void ProvideConsent()
    {
        // analytics ON
        Analytics.enabled = true;
        Analytics.deviceStatsEnabled = true;
        Analytics.limitUserTracking = false;
        UnityEngine.Analytics.PerformanceReporting.enabled = true;

        // facebook ON
        _facebookController.enabled = true;

        // tenjin ON
        _tenjinController.enabled = true;

        _ironSourceController.TargetedAds = true;
        _ironSourceController.enabled = true;

        _gameAnalyticsInitObject.SetActive(true);
    }

	/// <summary>
	/// Hides the dialog and shows the close button but leaves consent as it is. Callers apply
	/// consent themselves or keep the state set when the dialog opened.
	/// </summary>
	void CloseGDPR()
	{
		_closeButton.SetActive(true);
		_mainWindow.SetActive(false);
	}

	// Button More info
	public void ButtonMoreInfo()
	{
		// Opens the privacy page in the system browser and changes no state.
		Application.OpenURL("http://studio.example/privacy/");
	}

	// Step 1 Button Yes
	public void ButtonStep1Yes()
    {
		// Clears the step 2 acknowledgment along with the step 1 No tick, because Yes skips step
		// 2.
		PlayerPrefs.SetInt("GDPRStep1Yes", 1);
		PlayerPrefs.SetInt("GDPRStep1No", 0);
		PlayerPrefs.SetInt("GDPRStep2IUnderstand", 0);
		PlayerPrefs.Save();

		ProcessRepliesTicks();

		// Yes goes straight to step 3. Step 2 is reached only through No.
		_step1.SetActive(false);
		_step3.SetActive(true);
	}

	// Step 1 Button No
	public void ButtonStep1No()
	{
		PlayerPrefs.SetInt("GDPRStep1Yes", 0);
		PlayerPrefs.SetInt("GDPRStep1No", 1);
		PlayerPrefs.Save();

		ProcessRepliesTicks();

		_step1.SetActive(false);
		_step2.SetActive(true);
	}

	// Step 2 Button I understand
	public void ButtonStep2IUnderstand()
	{
		// Stores opt-out without calling RemoveConsent, because EngageGDPRQuiz already removed
		// consent when it opened the window.
		PlayerPrefs.SetInt("GDPRStep2IUnderstand", 1);
		PlayerPrefs.SetInt("OptinStatus", (int)OptinStatus.Optout);
		PlayerPrefs.Save();

		// Shrinks the step to zero over 0.2 s before closing. EngageGDPRQuiz resets the scales to
		// one, so the step shows normally next time.
		_step2.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
		{
			CloseGDPR();
		});
	}

	// Step 2 Back
	public void ButtonStep2Back()
	{
		// Back returns to step 1 with the ticks reloaded and stores nothing.
		ProcessRepliesTicks();

		_step1.SetActive(true);
		_step2.SetActive(false);
	}

	// Step 3 Button Yes
	public void ButtonStep3Yes()
	{
		PlayerPrefs.SetInt("GDPRStep3Yes", 1);
		PlayerPrefs.SetInt("GDPRStep3No", 0);
		// Opt-in is the only answer that turns services back on, since the dialog opened with
		// consent removed.
		PlayerPrefs.SetInt("OptinStatus", (int)OptinStatus.Optin);
		PlayerPrefs.Save();

		ProvideConsent();

		_step3.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
		{
			CloseGDPR();
		});
	}

	// Step 3 Button No
	public void ButtonStep3No()
	{
		PlayerPrefs.SetInt("GDPRStep3Yes", 0);
		PlayerPrefs.SetInt("GDPRStep3No", 1);
		PlayerPrefs.SetInt("OptinStatus", (int)OptinStatus.Optout);
		PlayerPrefs.Save();

		_step3.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
		{
			CloseGDPR();
		});
	}

	// Called by Settings button and by Start
	public void EngageGDPRQuiz()
	{
        // Regions outside the country list never see the dialog; consent is granted and the window
        // closed, also when this is called from the settings screen.
        if (!SimpleLocalization.IsInCountryList(_country))
        {
            ProvideConsent();
            CloseGDPR();
        }
        else
        {
            // Consent is withdrawn while the dialog is open, so services stay off until
            // ButtonStep3Yes runs, even for a user who had opted in before reopening it.
            RemoveConsent();

            _mainWindow.SetActive(true);

            // Step 1
            _step1TitleText.text = SimpleLocalization.Translate(_step1TitleText.text.Trim(), _country);
            _step1Description1Text.text = SimpleLocalization.Translate(_step1Description1Text.text.Trim(), _country);
            _step1Description2Text.text = SimpleLocalization.Translate(_step1Description2Text.text.Trim(), _country);
            _step1YesText.text = SimpleLocalization.Translate(_step1YesText.text.Trim(), _country);
            _step1NoText.text = SimpleLocalization.Translate(_step1NoText.text.Trim(), _country);
            _step1MoreInfoText.text = SimpleLocalization.Translate(_step1MoreInfoText.text.Trim(), _country);
            // Step 2
            _step2TitleText.text = SimpleLocalization.Translate(_step2TitleText.text.Trim(), _country);
            _step2DescriptionText.text = SimpleLocalization.Translate(_step2DescriptionText.text.Trim(), _country);
            _step2IUnderstandText.text = SimpleLocalization.Translate(_step2IUnderstandText.text.Trim(), _country);
            _step2BackText.text = SimpleLocalization.Translate(_step2BackText.text.Trim(), _country);
            // Step 3
            _step3TitleText.text = SimpleLocalization.Translate(_step3TitleText.text.Trim(), _country);
            _step3Description1Text.text = SimpleLocalization.Translate(_step3Description1Text.text.Trim(), _country);
            _step3Description2Text.text = SimpleLocalization.Translate(_step3Description2Text.text.Trim(), _country);
            _step3NoticeText.text = SimpleLocalization.Translate(_step3NoticeText.text.Trim(), _country);
            _step3YesText.text = SimpleLocalization.Translate(_step3YesText.text.Trim(), _country);
            _step3NoText.text = SimpleLocalization.Translate(_step3NoText.text.Trim(), _country);
            _step3MoreInfoText.text = SimpleLocalization.Translate(_step3MoreInfoText.text.Trim(), _country);

            ProcessRepliesTicks();

            // Restarts at step 1 with all scales set to one, which undoes the zero scale left by a
            // closing tween.
            _step1.SetActive(true);
            _step2.SetActive(false);
            _step3.SetActive(false);

            _step1.transform.localScale = Vector3.one;
            _step2.transform.localScale = Vector3.one;
            _step3.transform.localScale = Vector3.one;
        }
	}

    // Close button
    public void ButtonClose()
    {
        // Closes without storing an answer or changing consent. A first-time user who closes here
        // keeps consent removed for this session and sees the dialog again on the next launch.
        CloseGDPR();
    }

    /// <summary>
    /// Stored as an int under the OptinStatus key, so these numeric values must stay fixed or saved
    /// answers change meaning.
    /// </summary>
    enum OptinStatus
    {
        None = 0,
        Optin = 1,
        Optout = 2,
    }
}
