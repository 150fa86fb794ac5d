/*
 * Plays the game through its job-level flows: each Fact drives the scene with text commands passed
 * to Commands.Run, then checks what the host printed, the visible screens and the saved state on
 * PersistenceEngine and other singletons. The GameTest constructor gives every Fact a fresh data
 * folder and a started game, and Dispose fails the Fact on any logged error. Environment variables
 * and files in DataFolder are set before Restart or before the step that reads them. Waits let
 * frame-driven effects and later-frame callbacks finish before a check.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// One short test a job of the game, played through the scene the start builds.
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheDailyRewardThenTheTitleWithCoinsHighscoreAndLevel()
    {
        // The ad SDK's init is already printed when the constructor's start returns, before any
        // wait.
        Assert.True(Printed("[IronSource] init"));
        Assert.Equal(8, TrackManager.Instance.transform.childCount);
        // The daily reward only appears after the first seconds of play.
        Do("wait 2");
        Assert.StartsWith("screen: TopBar, DailyReward", Screen());
        Do("click Claim", "wait 3", "click Close", "wait 0.6");
        // 0.6 s after closing, the hand hint is still mid-slide to the left.
        Assert.True(GameObject.Find("Hand").transform.localPosition.x < -20);
        Do("wait 1.4");
        string title = Screen();
        Assert.StartsWith("screen: TopBar, Title", title);
        Assert.Contains("Coins: $50", title);
        Assert.Contains("Highscore: 0", title);
        // The title shows the stored Level plus one, so a fresh game with Level 0 reads "LVL: 1".
        Assert.Contains("Race level: LVL: 1", title);
    }

    [Fact]
    public void UpgradesAreBoughtWithCoinsAtARisingPrice()
    {
        ToTitle();
        PersistenceEngine.Instance.Currency = 0;
        // One frame lets the Speed button notice that zero coins can't buy it and stop its shine
        // loop.
        Do("wait 0.1");
        Assert.False(GameObject.Find("Speed").GetComponent<ShineAcross>().CanLoop);
        PersistenceEngine.Instance.Currency = 200;
        Do("click Speed");
        // The first Speed level costs 50 (200 to 150), and the next is priced at 65.
        Assert.Equal(150, PersistenceEngine.Instance.Currency);
        Assert.Equal(1, PersistenceEngine.Instance.Speed);
        Assert.Contains("Speed price: $65", Screen());
        Do("click Offline", "click Offline");
        // Two Offline levels together cost 115 (150 to 35).
        Assert.Equal(35, PersistenceEngine.Instance.Currency);
        Assert.Equal(2, PersistenceEngine.Instance.Offline);
        Assert.Equal(6, UpgradeManager.Instance.CurrOfflines);
        Do("click Boost");
        // With 35 coins Boost is not bought, so both level and coins stay unchanged.
        Assert.Equal(0, PersistenceEngine.Instance.Boost);
        Assert.Equal(35, PersistenceEngine.Instance.Currency);
    }

    [Fact]
    public void DailyRewardIsClaimedDoubledByVideoAndTheNextOneScheduled()
    {
        Do("wait 2", "click Claim", "wait 0.2");
        // 0.2 s after Claim the counter is still counting up, so it shows a number below 50.
        Assert.Matches(@"Coins: \$[1-4]?[0-9]\n", Screen());
        Do("wait 0.5");
        Assert.Contains("Coins: $50", Screen());
        Assert.Equal(50, PersistenceEngine.Instance.Currency);
        Assert.Equal(1, PersistenceEngine.Instance.DailyRewardPosition);
        // Claiming schedules a notification for the next, $100 reward.
        Assert.Contains(NotificationService.Scheduled, n => n.AlertBody.Contains("$100"));
        Do("wait 1", "click Double", "wait 3");
        // Double pays a rewarded video that adds the same 50 again.
        Assert.Equal(100, PersistenceEngine.Instance.Currency);
        foreach (Transform coin in GameObject.Find("CurrencyEffect").transform) Assert.Null(coin.GetComponent<RandomRotate>());
        Assert.StartsWith("screen: TopBar, Title", Screen());
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        ToTitle();
        // Tricks spends the 50 claimed coins (later checked as Currency 0, Tricks 1), and Music
        // turns the music off.
        Do("click Tricks", "click Music");
        PersistenceEngine.Instance.Level = 4;
        Restart();
        Do("wait 2");
        Assert.Equal(4, LevelController.Instance.CurrentLevel);
        // Level 4, set directly, comes back as CurrentLevel 4 and is shown as "LVL: 5".
        Assert.Contains("Race level: LVL: 5", Screen());
        Assert.Equal(0, PersistenceEngine.Instance.Currency);
        Assert.Equal(1, PersistenceEngine.Instance.Tricks);
        // The reward already claimed isn't offered again, so the title comes straight up.
        Assert.Equal(1, PersistenceEngine.Instance.DailyRewardPosition);
        Assert.False(SettingsController.Instance.Music);
        Assert.StartsWith("screen: TopBar, Title", Screen());
    }

    [Fact]
    public void OpeningANotificationCountsIt()
    {
        // A fresh game has exactly one notification scheduled before any reward is claimed.
        Assert.Single(NotificationService.Scheduled);
        ToTitle();
        // The first opened notification counts as offline earnings and the second as daily reward;
        // wait 1 lets the launch handling run before the counts are read.
        Do("notify", "wait 1");
        Assert.Equal(1, PersistenceEngine.Instance.OfflineEarningsNotificationOpenCount);
        Assert.True(Printed("[GameAnalytics] design Notification:OfflineEarning:1"));
        Do("notify", "wait 1");
        Assert.Equal(1, PersistenceEngine.Instance.DailyRewardNotificationOpenCount);
        Assert.True(Printed("[GameAnalytics] design Notification:DailyReward:1"));
    }

    [Fact]
    public void GdprQuizInTheEuAsksInTheCountrysLanguageAndConsentSwitchesTheServicesOn()
    {
        // A German locale puts the device in the EU, so the privacy quiz shows in German.
        StartIn("de_DE.UTF-8");
        string quiz = Screen();
        Assert.Contains("PrivacyWindow", ActiveScreens());
        Assert.Contains("Willkommen bei Tricks", quiz);
        Assert.Contains("JA", quiz);
        Assert.True(Printed("[UnityAnalytics] enabled False"));
        // Until consent is given, analytics are off and the ad SDK gets no consent.
        Assert.True(Printed("[IronSource] setConsent False"));
        // Two Yes answers, each followed by a wait, complete the quiz.
        Do("click Yes", "wait 1", "click Yes", "wait 1");
        Assert.DoesNotContain("PrivacyWindow", ActiveScreens());
        Assert.True(Printed("[UnityAnalytics] enabled True"));
        Assert.True(UnityEngine.Object.FindObjectOfType<FacebookController>().enabled);
        ToTitle();
        Do("click Settings", "click Privacy", "wait 1");
        Assert.Contains("PrivacyWindow", ActiveScreens());
        // Reopening privacy from Settings shows the quiz again and switches Facebook off until it
        // is answered.
        Assert.False(UnityEngine.Object.FindObjectOfType<FacebookController>().enabled);
    }

    [Fact]
    public void OutsideTheEuConsentIsGivenWithoutAQuizAndPrivacyIsHidden()
    {
        // The constructor's en_US locale is outside the EU.
        Do("wait 1");
        Assert.DoesNotContain("PrivacyWindow", ActiveScreens());
        Assert.True(Printed("[UnityAnalytics] enabled True"));
        Assert.True(Printed("[IronSource] setConsent True"));
        // ButtonsOnScreen ends with a comma, so " Privacy," matches only a whole button name.
        Assert.DoesNotContain(" Privacy,", ButtonsOnScreen());
    }

    [Fact]
    public void LocalizationLeavesEnglishTextsInTheUk()
    {
        // The UK region still gets the quiz, with its English text untouched by localization.
        StartIn("en_GB.UTF-8");
        string quiz = Screen();
        Assert.Contains("PrivacyWindow", ActiveScreens());
        Assert.Contains("Welcome to Tricks", quiz);
    }

    [Fact]
    public void SettingsToggleRestoreShowTheLeaderboardAndOpenSocialAccounts()
    {
        ToTitle();
        Do("click Settings", "click Music", "click Haptic");
        Assert.False(SettingsController.Instance.Music);
        // Haptic stores Vibration as 0; the default of 1 would be returned if the key were
        // missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration", 1));
        Do("click Restore", "wait 1", "click Leaderboard", "wait 1");
        Assert.True(Printed("[Billing] RestorePurchases: 0 restored"));
        Assert.True(Printed("[GameServices] Leaderboard"));
        Do("click Instagram", "wait 2");
        Assert.True(Printed("[Application] OpenURL instagram://user?username="));
        // With no pause after the app link, Instagram falls back to its web page within 2 s.
        Assert.True(Printed("[Application] OpenURL https://www.instagram.com/"));
        Do("click Twitter", "pause", "wait 2", "resume", "wait 1");
        Assert.True(Printed("[Application] OpenURL twitter://user?screen_name="));
        // A pause right after the app link counts as the app having opened, so no web fallback
        // follows.
        Assert.False(Printed("[Application] OpenURL https://www.twitter.com/"));
        Do("pause", "resume", "click Facebook", "wait 2");
        Assert.True(Printed("[Application] OpenURL https://www.facebook.com/"));
        SocialAccountsController.Instance.OpenFacebook("4");
        // OpenFacebook builds the app link from the given profile id.
        Assert.True(Printed("[Application] OpenURL fb://profile/4"));
    }

    [Fact]
    public void OfflineEarningsAfterAnHourAwayAreDoubledByVideoOrClaimed()
    {
        ToTitle();
        // Being away 26 hours gives $52 of offline earnings here.
        PersistenceEngine.Instance.LastOnGame = DateTime.Now.AddHours(-26);
        Restart();
        Do("wait 2");
        string away = Screen();
        Assert.StartsWith("screen: TopBar, OfflineEarnings", away);
        Assert.Contains("Earnings: $52", away);
        Do("click Double", "wait 3");
        // Double pays twice the earnings: 50 + 2 × 52 = 154.
        Assert.Equal(154, PersistenceEngine.Instance.Currency);
        Assert.StartsWith("screen: TopBar, Title", Screen());
        Restart();
        Do("wait 2");
        // Right after that restart the time away is under an hour, so no earnings screen shows and
        // coins stay at 154.
        Assert.StartsWith("screen: TopBar, Title", Screen());
        Assert.Equal(154, PersistenceEngine.Instance.Currency);
        PersistenceEngine.Instance.LastOnGame = DateTime.Now.AddHours(-3);
        Restart();
        Do("wait 2", "click Claim", "wait 2");
        // Three hours away pays $6 on Claim: 154 to 160.
        Assert.Equal(160, PersistenceEngine.Instance.Currency);
        Restart();
        Do("wait 2");
        Assert.StartsWith("screen: TopBar, Title", Screen());
    }

    [Fact]
    public void TitleExtrasFollowTheRemoteModeAndOfferVideoShareOfferwallAndUnpaidRemoveAds()
    {
        // TRICKS_REMOTE points at this file, so it has to be written before the restart that reads
        // it.
        File.WriteAllText(Path.Combine(DataFolder, "remote.txt"), "LevelsMode=true\nStartWithLevelsMode=true\n");
        Restart();
        ToTitle();
        Assert.Contains("Level description: LEVEL 1", Screen());
        Do("click Endless");
        Assert.Equal(GameMode.Endless, GameController.Instance.Mode);
        Do("click NoAds", "wait 2");
        Assert.True(Printed("[Billing] BuyProduct tricksremoveads: failed"));
        // The remove-ads purchase fails, so ads stay on.
        Assert.True(SettingsController.Instance.Ads);
        Do("click Video", "wait 3");
        // The title's Video button pays 100 (50 to 150).
        Assert.Equal(150, PersistenceEngine.Instance.Currency);
        Do("click Share", "wait 1", "click Offerwall", "wait 2");
        Assert.True(Printed("[Sharing] ShowView \"0 in #Tricks. My Level is 0\""));
        Assert.True(Printed("[IronSource] showOfferwall"));
    }

    [Fact]
    public void AdsShowTheBannerAndInterstitialsWhenIdleOrBackFromTheBackground()
    {
        ToTitle();
        Assert.True(IronSource.Agent.BannerVisible);
        // Coming back from the background shows a Focus interstitial within 3 s.
        Do("pause", "resume", "wait 3");
        Assert.True(Printed("[IronSource] showInterstitial Focus"));
        // After 62 s with no action an Idle interstitial follows; Restart reset the idle timer at
        // the start.
        Do("wait 62");
        Assert.True(Printed("[IronSource] showInterstitial Idle"));
    }

    [Fact]
    public void WithoutFillTheNoVideoWindowShows()
    {
        // The variable is set after the constructor's start but before any video is asked for.
        Environment.SetEnvironmentVariable("TRICKS_ADFILL", "0");
        ToTitle();
        Do("click Store", "wait 1", "click Video", "wait 1");
        Assert.Contains("NoVideo", ActiveScreens());
        Do("click OK");
        Assert.DoesNotContain("NoVideo", ActiveScreens());
        // Closing NoVideo pays nothing, so coins stay at the claimed 50.
        Assert.Equal(50, PersistenceEngine.Instance.Currency);
    }

    [Fact]
    public void AnalyticsEventsGoOutAndMilestonesReachFacebookAndTenjin()
    {
        ToTitle();
        // Claiming the first daily reward in ToTitle already sends its event to Facebook and
        // Tenjin.
        Assert.True(Printed("[Facebook] LogAppEvent Daily_Reward"));
        Assert.True(Printed("[Tenjin] SendEvent Daily_Reward"));
        Do("click Store", "wait 1");
        Assert.True(Printed("[GameAnalytics] design Button:Store"));
        Do("click Video", "wait 3");
        Assert.True(Printed("[Facebook] LogAppEvent rewarded_video_completed number=1"));
        Assert.True(Printed("[Tenjin] SendEvent rewarded_video_completed1"));
        Restart();
        // The completed-video count is saved, so it survives a restart without any wait.
        Assert.Equal(1, PersistenceEngine.Instance.RewardedVideosCompleted);
    }

    [Fact]
    public void ARaceRiddenToTheFinishPaysByPlaceAndRaisesTheLevel()
    {
        ToTitle();
        Do("click Start", "wait 1");
        Assert.Contains("Position:", Screen());
        // Holding the throttle for 70 s carries the bike to the finish.
        Do("hold", "wait 70", "release");
        string end = Screen();
        Assert.Contains("RaceEnd", end.Split('\n')[0]);
        Assert.Contains(": You", end);
        int before = PersistenceEngine.Instance.Currency;
        IronSourceController.Instance.ShowTitlePlus100RewardedAd();
        Do("wait 2");
        // The title's +100 video pays nothing on the race-end screen and leaves it shown.
        Assert.Equal(before, PersistenceEngine.Instance.Currency);
        Assert.Contains("RaceEnd", ActiveScreens());
        int place = PositionManager.Instance.PlayerPos, coins = RotationManager.Instance.NewCoinsTotal;
        Assert.True(coins > 0);
        Assert.Equal(1, PersistenceEngine.Instance.Level);
        // The new level is reported to the level leaderboard, which keeps the best score per id.
        Assert.Equal(1, GameServices.Scores["tricks_level_leaderboard"]);
        // The race pays coins × 10 for first, × 5 for second, × 2 for third, otherwise × 1; for
        // example second place with 7 coins pays 35, giving 85.
        int reward = place == 1 ? coins * 10 : place == 2 ? coins * 5 : place == 3 ? coins * 2 : coins;
        Do("click Later", "click Next", "click Collect", "wait 2");
        Assert.Equal(50 + reward, PersistenceEngine.Instance.Currency);
        string title = Screen();
        Assert.StartsWith("screen: TopBar, Title", title);
        Assert.Contains("Race level: LVL: 2", title);
        Do("click Start", "wait 2");
        // The race HUD shows the level being ridden and the next one.
        Assert.Contains("  Level: 2\n  Next level: 3", Screen());
        // Ending a second levels-mode race with Double leads to the DeathLevelsMode interstitial.
        Do("hold", "wait 70", "release", "click Later", "click Next", "click Double", "wait 3");
        Assert.True(Printed("[IronSource] showInterstitial DeathLevelsMode"));
    }

    [Fact]
    public void ACrashOffersOneReviveByVideoThenTheCrashScreen()
    {
        ToTitle();
        Do("click Start");
        // Short holds make the bike land on its head; the first crash offers Continue.
        Assert.Contains("Continue", RideUntilCrash());
        // The player is expected to lie more than 30 degrees away from that rotation at the crash.
        Assert.True(Quaternion.Angle(GameObject.Find("Player").transform.rotation, Quaternion.Euler(6.099f, -35.179f, -78.773f)) > 30);
        Do("click Continue", "wait 2");
        Assert.True(GameController.Instance.Playing);
        // A revive by video is used up after one use, so the next crash goes to RaceCrash.
        Assert.False(GameController.Instance.ReviveAvailable);
        Assert.Contains("RaceCrash", RideUntilCrash());
        Do("click Collect", "wait 2");
        // Two crashes, one of them revived, leave OverallCrash at 1.
        Assert.Equal(1, PersistenceEngine.Instance.OverallCrash);
        Assert.StartsWith("screen: TopBar, Title", Screen());
    }

    [Fact]
    public void StoreItemsUnlockByTheirRules()
    {
        ToTitle();
        PersistenceEngine.Instance.Currency = 400;
        Do("click Store", "wait 1", "click Scooter", "wait 1");
        // The Scooter costs 300 (400 to 100).
        Assert.Equal(100, PersistenceEngine.Instance.Currency);
        Assert.False(PersistenceEngine.Instance.StoreItems["Bike_Scooter"].Locked);
        Do("click Scooter", "wait 1");
        Assert.Equal("Scooter", PersistenceEngine.Instance.ChosenItem);
        // Clicking an owned item picks it, spawns its clone under BikeSpawn and returns to the
        // title.
        Assert.Equal("Scooter(Clone)", GameObject.Find("BikeSpawn").transform.GetChild(0).name);
        Assert.StartsWith("screen: TopBar, Title", Screen());
        Do("click Store", "wait 1", "click Chopper", "wait 1");
        Assert.True(PersistenceEngine.Instance.StoreItems["Bike_Chopper"].Locked);
        for (int i = 0; i < 4; i++) Do("click Cruiser", "wait 3");
        Assert.Equal(4, PersistenceEngine.Instance.StoreItems["Bike_Cruiser"].RVCounter);
        Do("click Cruiser", "wait 1");
        // The Cruiser counts one video per click; after four videos, the fifth click leaves it
        // unlocked.
        Assert.False(PersistenceEngine.Instance.StoreItems["Bike_Cruiser"].Locked);
        Do("click Dirt", "click Dirt", "pause", "resume", "wait 2");
        Assert.False(PersistenceEngine.Instance.StoreItems["Bike_Dirt"].Locked);
        // Clicking Dirt twice and switching away and back unlocks it, with the unlock event sent
        // once.
        Assert.Equal(1, CountPrinted("[GameAnalytics] design Unlock:Dirt"));
        Do("click Veteran", "wait 1");
        Assert.Contains("ChallengePopup", ActiveScreens());
        Do("click OK", "click Riders", "wait 1");
        // The Riders tab lists a Kid button.
        Assert.Contains(" Kid,", ButtonsOnScreen());

    }

    [Fact]
    public void EffectsRunInTheFrameLoopAndTheGameOverAndThemesScreensWorkWhenShown()
    {
        ToTitle();
        GameObject gameOver = TricksScene.Screens.First(screen => screen.name == "GameOver");
        // GameOver is switched on directly, without a crash.
        gameOver.SetActive(true);
        Do("wait 1.5");
        Assert.True(((RectTransform)gameOver.transform.Find("Instructions")).anchoredPosition.x < -20);
        // 1.5 s in, the revive countdown reads 4; 5 s later Revive is gone.
        Assert.Contains("Seconds: 4", Screen());
        Assert.Contains(" Revive,", ButtonsOnScreen());
        Do("wait 5");
        Assert.DoesNotContain(" Revive,", ButtonsOnScreen());

        GameObject themes = TricksScene.Screens.First(screen => screen.name == "Themes");
        // The canvas is centred on the screen before Themes shows.
        GameObject.Find("Canvas").transform.position = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        RectTransform content = (RectTransform)themes.transform.Find("ThemesScroll/Content");
        content.anchoredPosition = new Vector2(-300, 0);
        themes.SetActive(true);
        Do("wait 1");
        Assert.Equal(-300, content.anchoredPosition.x, 0);
        // The -300 scroll position holds, and the second theme stays at full scale.
        Assert.Equal(1f, content.GetChild(1).localScale.x);
        Do("click Back", "wait 2");
        Assert.StartsWith("screen: TopBar, Title", Screen());

        Color sky = RenderSettings.skybox.GetColor("_TopColor");
        GradientSwitcher.Instance.Switch();
        Do("wait 0.55");
        // Halfway through the switch, the sky's top colour has a red channel between 0.2 and 0.8.
        Assert.InRange(RenderSettings.skybox.GetColor("_TopColor").r, 0.2f, 0.8f);
        Do("wait 0.5");
        Assert.NotEqual(sky, RenderSettings.skybox.GetColor("_TopColor"));

        Transform cloud = GameObject.Find("Cloud").transform, camera = Camera.main.transform;
        float cloudZ = cloud.position.z, cameraZ = camera.position.z;
        Do("click Start", "hold", "wait 5");
        Assert.NotEqual(cloudZ, cloud.position.z);
        Assert.True(camera.position.z > cameraZ + 20);
        // While riding, the clouds move and the camera keeps within 30 units of the player along
        // z.
        Assert.True(Math.Abs(GameObject.Find("Player").transform.position.z - camera.position.z) < 30);

        gameOver.SetActive(false);
        gameOver.SetActive(true);
        Do("wait 1", "click Revive", "wait 1");
        gameOver.SetActive(true);
        Do("click Restart", "wait 1", "click Restart", "wait 1");
        // Revive and two Restart clicks leave GameOver closed.
        Assert.DoesNotContain("GameOver", ActiveScreens());

        Transform racer = UnityEngine.Object.FindObjectsOfType<EnableShadow>().First(shadow => shadow.name != "Player").transform;
        racer.position = camera.position + new Vector3(0, 10, 0);
        Do("wait 0.05");
        // A racer raised 10 above the camera has its shadow projector switched off after one
        // frame.
        Assert.False(racer.GetComponent<ShadowProjector>().enabled);
    }
}
