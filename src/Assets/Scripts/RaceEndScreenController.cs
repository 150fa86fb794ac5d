/*
 * Shows the end-of-race results. On enable it fills the leaderboard with random names and scores,
 * puts the player at their finishing position, and shows the plain and doubled reward amounts.
 * Collect pays the position-scaled coins at once. The double button shows a rewarded ad, and the
 * doubled amount is paid only when the ad reports a reward and then closes. Both paths raise
 * OnRaceEnd, pop the screen out and return to the title screen.
 */
using UnityEngine;
using TMPro;

public class RaceEndScreenController : MenuController
{
    public delegate void GameEvent();
    /// <summary>
    /// Static, so subscribers hear it from whichever instance pays out. It is raised after the
    /// currency has been added.
    /// </summary>
    public static event GameEvent OnRaceEnd;

    [SerializeField] private GameObject popUp;
    [SerializeField] private GameObject[] leaderboardObjects;
    [SerializeField] private string[] playerNames;
    [SerializeField] TextMeshProUGUI _rewardLabelAmount;
    [SerializeField] TextMeshProUGUI _rewardLabelAmount1;
    public TextMeshProUGUI winningsT;
    public int amountOfHours;
    public int earned;
    int currentPos;

    /// <summary>
    /// Set only when this screen requests an ad, so rewards from ads shown elsewhere are ignored.
    /// It is cleared once the reward arrives.
    /// </summary>
    bool _calledForRV;
    /// <summary>
    /// Holds the reward until the ad closes, and is cleared before paying so that a later close
    /// event cannot pay twice.
    /// </summary>
    bool _gotRewardFromAd;

    public void OnRewardReceived(IronSourcePlacement placement)
    {
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
        }
    }

    public void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            ExecuteDoubleReward();
        }
    }

    int _currentReward;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Handlers are added on each enable and removed in OnDisable, so they do not pile up
        // across repeated visits.
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;

        // The position is 1-based and indexes leaderboardObjects at currentPos - 1, so it must be
        // between 1 and the array length.
        currentPos = PositionManager.Instance.PlayerPos;

        for (int i = 0; i < leaderboardObjects.Length; i++)
        {
            int rnd = Random.Range(0, playerNames.Length);
            leaderboardObjects[i].GetComponent<LeaderboardPosInfo>().name.text = playerNames[rnd];
			// Integer Random.Range excludes its upper bound, so each filler score is 15 to 29
			// times the current trick count.
			int currency = Random.Range(15, 30);
				   
			leaderboardObjects[i].GetComponent<LeaderboardPosInfo>().score.text = "$" + (currency * UpgradeManager.Instance.CurrTricks).ToString();
        }

        leaderboardObjects[currentPos - 1].GetComponent<LeaderboardPosInfo>().name.text = "You";
        winningsT.text = "$" + RotationManager.Instance.NewCoinsTotal.ToString();
        leaderboardObjects[currentPos - 1].GetComponent<LeaderboardPosInfo>().score.text = "$" + RotationManager.Instance.NewCoinsTotal + "";

        int curr;
        // Multiplier by finish: first ×10, second ×5, third ×2, anything else ×1. For example, 40
        // coins in second place shows 200 to collect and 400 doubled. ExecuteReward and
        // ExecuteDoubleReward repeat this table and must match it.
        switch (currentPos)
        {
            case 1:
                curr = RotationManager.Instance.NewCoinsTotal * 10; break;
            case 2:
                curr = RotationManager.Instance.NewCoinsTotal * 5; break;
            case 3:
                curr = RotationManager.Instance.NewCoinsTotal * 2; break;
            default:
                curr = RotationManager.Instance.NewCoinsTotal; break;
        }
        _rewardLabelAmount.text = "DOuBLE $ " + curr * 2 + " ";
        _rewardLabelAmount1.text = "Collect $ " + curr + " ";
    }

	private void OnDisable()
	{
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
    }

	public void NextButton() {
        popUp.SetActive(true);
    }

    void ExecuteReward()
    {
        popUp.SetActive(false);

        switch (currentPos)
        {
            case 1:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 10; break;
            case 2:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 5; break;
            case 3:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 2; break;
            default:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal; break;
        }

        if (OnRaceEnd != null)
        {
            OnRaceEnd();
        }

        // The screen pops out first; the title transition and the currency animation run in the
        // completion callback.
        Disable(()=>{
            CanvasController.Instance.TransitionToTitleScreen();
            CanvasController.Instance.CurrencyAnimation.Animate(0f);
        });
    }

    void ExecuteDoubleReward()
    {
        popUp.SetActive(false);

        switch (currentPos)
        {
            case 1:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 10 * 2; break;
            case 2:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 5 * 2; break;
            case 3:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 2 * 2; break;
            default:
                PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 2; break;
        }

        if (OnRaceEnd != null)
        {
            OnRaceEnd();
        }

        Disable(() => {
            CanvasController.Instance.TransitionToTitleScreen();
        });
    }

	#region Buttons
	/// <summary>
	/// 'Collect X coins' button
	/// </summary>
	public void ButtonClaim()
	{
        ExecuteReward();
    }

	/// <summary>
	/// 'Double coins' video button
	/// </summary>
	public void ButtonRewardVideo()
	{
        // The flag is set before the ad is shown, so a reward event that arrives during playback
        // is accepted.
        _calledForRV = true;
        IronSourceController.Instance.ShowDailyRewardRewardedAd();
    }
	#endregion
}
