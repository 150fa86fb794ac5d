/*
 * Tests that pin down game rules by running the game's own code rather than copies of it. Some
 * tests call static helpers and singletons directly, such as translation, ordinals, upgrade prices
 * and store sorting. Others use the GameTest base to restart, reach the title, and replay scripted
 * input through Do. They then check the visible screen text, the active screens, the printed
 * service log and the singleton state in PersistenceEngine. Several tests mutate that shared state
 * before acting, such as Level, DailyRewardLastDate or the remote settings file, so each test's
 * order of steps matters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// The rules the jobs rest on, checked through the game's own code.
public class RuleTests : GameTest
{
    [Fact]
    public void LocalizationTranslatesOnlyWhereTheCountryHasATranslation()
    {
        // Only AT gets the German text; GB, DK and US keep the English input unchanged.
        Assert.Equal("Willkommen bei Tricks", SimpleLocalization.Translate("Welcome to Tricks", "AT"));
        Assert.Equal("Welcome to Tricks", SimpleLocalization.Translate("Welcome to Tricks", "GB"));
        Assert.Equal("Welcome to Tricks", SimpleLocalization.Translate("Welcome to Tricks", "DK"));
        Assert.Equal("Welcome to Tricks", SimpleLocalization.Translate("Welcome to Tricks", "US"));
        // Text with no entry passes through as-is, even for a country that has translations.
        Assert.Equal("Not a game text", SimpleLocalization.Translate("Not a game text", "DE"));
        Assert.False(SimpleLocalization.IsInCountryList("US"));
    }

    [Fact]
    public void RacePositionsGetTheirOrdinal()
    {
        // Index 0 maps to "1st" while 2 maps to "2nd", so this helper is not a plain ordinal of
        // its argument.
        Assert.Equal("1st", GameplayScreenManager.AddOrdinal(0));
        Assert.Equal("2nd", GameplayScreenManager.AddOrdinal(2));
        Assert.Equal("3rd", GameplayScreenManager.AddOrdinal(3));
        Assert.Equal("4th", GameplayScreenManager.AddOrdinal(4));
        // 11 must give "th", not "st", so the teen case is checked separately from the last digit.
        Assert.Equal("11th", GameplayScreenManager.AddOrdinal(11));
    }

    [Fact]
    public void UpgradePricesRiseByThirtyPercentOfFiftyALevelAndValuesGrow()
    {
        UpgradeManager upgrades = UpgradeManager.Instance;
        // Worked prices: level 0 costs 50, then 65 per level, so level 1 costs 65, level 2 costs
        // 130 and level 10 costs 650.
        Assert.Equal(new[] { 50, 65, 130, 650 }, new[] { 0, 1, 2, 10 }.Select(upgrades.CheckPrice));
        // The second argument picks the upgrade kind: kind 0 goes from 2 to 2.2 over ten levels,
        // and kind 1 goes from 0.1 to 0.2; the precision of 3 absorbs float rounding.
        Assert.Equal(2f, upgrades.CheckCurrentUpgrade(0, 0));
        Assert.Equal(2.2f, upgrades.CheckCurrentUpgrade(10, 0), 3);
        Assert.Equal(0.1f, upgrades.CheckCurrentUpgrade(0, 1));
        Assert.Equal(0.2f, upgrades.CheckCurrentUpgrade(10, 1), 3);
    }

    [Fact]
    public void StoreSortsFreeItemsFirstAndCurrencyItemsByPrice()
    {
        // StoreItem is a ScriptableObject, so it is built through CreateInstance and not with a
        // constructor.
        StoreItem Item(StoreItem.Unlock by, int price)
        {
            StoreItem item = ScriptableObject.CreateInstance<StoreItem>();
            item.UnlockBy = by;
            item.CurrencyAmount = price;
            return item;
        }
        StoreItem free = Item(StoreItem.Unlock.None, 0), cheap = Item(StoreItem.Unlock.Currency, 300), dear = Item(StoreItem.Unlock.Currency, 1500);
        // The items are deliberately out of order and include an IAP item whose final position is
        // not asserted.
        StoreItem[] items = { dear, Item(StoreItem.Unlock.IAP, 0), cheap, free };
        // Array.Sort relies on StoreItem's own comparison; only free-first and cheap-before-dear
        // are pinned.
        Array.Sort(items);
        Assert.Same(free, items[0]);
        Assert.True(Array.IndexOf(items, cheap) < Array.IndexOf(items, dear));
        // The live store catalogue must also start with a free item.
        Assert.Equal(StoreItem.Unlock.None, StoreController.Instance.Items[0].UnlockBy);
    }

    [Fact]
    public void ChallengeItemsUnlockWithAPopupOnceTheirCountIsReached()
    {
        ToTitle();
        PersistenceEngine.Instance.Level = 2;
        // UpdateStore must run after changing Level; at level 2 the veteran bike stays locked.
        StoreController.Instance.UpdateStore();
        Assert.True(PersistenceEngine.Instance.StoreItems["Bike_Veteran"].Locked);
        PersistenceEngine.Instance.Level = 3;
        StoreController.Instance.UpdateStore();
        Assert.False(PersistenceEngine.Instance.StoreItems["Bike_Veteran"].Locked);
        // The wait gives the unlock popup time to appear before the screen text is read.
        Do("wait 1");
        string popup = Screen();
        Assert.Contains("UnlockPopup", ActiveScreens());
        Assert.Contains("3 races finished", popup);
        Do("click Use", "wait 1");
        Assert.Equal("Veteran", PersistenceEngine.Instance.ChosenItem);
    }

    [Fact]
    public void ThePodiumPaysTenFiveAndTwoTimesTheTrickCoins()
    {
        ToTitle();
        // This plays one full race: start, hold for 70 seconds, release, then dismiss the two
        // follow-up prompts.
        Do("click Start", "hold", "wait 70", "release", "click Later", "click Next");
        int coins = RotationManager.Instance.NewCoinsTotal;
        GameObject raceEnd = TricksScene.Screens.First(screen => screen.name == "RaceEnd");
        foreach (int place in new[] { 3, 2, 1 })
        {
            PositionManager.Instance.PlayerPos = place;
            // Toggling the screen off and on reruns its enable-time code so it reads the new
            // PlayerPos.
            raceEnd.SetActive(false);
            raceEnd.SetActive(true);
            // The multiplier table is indexed by place minus 1: 1st pays 10×, 2nd pays 5×, 3rd
            // pays 2×; with 30 trick coins, 2nd shows $150.
            Assert.Contains("Collect amount: Collect $ " + coins * new[] { 10, 5, 2 }[place - 1] + " ", Screen());
        }
        Do("click Double", "wait 3");
        // The loop ends on 1st place, so doubling gives 20× on top of the starting 50; 30 coins
        // end at 650.
        Assert.Equal(50 + coins * 20, PersistenceEngine.Instance.Currency);
    }

    [Fact]
    public void FacebookAndTenjinHearOfTheFirstThirdFifthAndTenthVideo()
    {
        ToTitle();
        // Each video pays 100, so ten videos give 1000 over the 50 the title starts with.
        for (int i = 0; i < 10; i++) Do("click Video", "wait 2");
        Assert.Equal(1000 + 50, PersistenceEngine.Instance.Currency);
        // Exactly four of the ten completions are reported, and the count is appended to the event
        // name for the other logger.
        Assert.Equal(4, CountPrinted("[Facebook] LogAppEvent rewarded_video_completed"));
        Assert.True(Printed("[Tenjin] SendEvent rewarded_video_completed10"));
        Assert.False(Printed("[Tenjin] SendEvent rewarded_video_completed4"));
    }

    [Fact]
    public void TheIdleInterstitialWaitsSixtySecondsFromTheLastAction()
    {
        ToTitle();
        // The store visit counts as an action, so only 50 of the 101 seconds fall after the last
        // action.
        Do("wait 50", "click Store", "wait 1", "click Close", "wait 50");
        Assert.False(Printed("[IronSource] showInterstitial Idle"));
        // At 62 seconds since the close, the 60-second idle limit has passed.
        Do("wait 12");
        Assert.True(Printed("[IronSource] showInterstitial Idle"));
    }

    [Fact]
    public void InterstitialsFollowRacesFromTheSecondOn()
    {
        ToTitle();
        for (int race = 1; race <= 2; race++)
        {
            // Checked before each race, so the first race must end without an interstitial.
            Assert.False(Printed("[IronSource] showInterstitial DeathLevelsMode"));
            Do("click Start");
            RideUntilCrash();
            Do("click NoThanks", "wait 1");
            int coins = PersistenceEngine.Instance.Currency;
            // A title-screen reward fired during the crash screen must neither pay out nor leave
            // RaceCrash.
            IronSourceController.Instance.ShowTitlePlus100RewardedAd();
            Do("wait 2");
            Assert.Equal(coins, PersistenceEngine.Instance.Currency);
            Assert.Contains("RaceCrash", ActiveScreens());
            Do("click Double", "wait 3");
            Assert.Equal(coins + 2 * RotationManager.Instance.NewCoinsTotal, PersistenceEngine.Instance.Currency);
        }
        Assert.True(Printed("[IronSource] showInterstitial DeathLevelsMode"));
    }

    [Fact]
    public void TheOfflineEarningsNotificationIsMovedOutsideThreeToSevenPm()
    {
        DateTime now = DateTime.Now, fire = NotificationService.Scheduled.Single().FireDate;
        // The window is inclusive at both 15:00 and 19:00.
        bool inside = now.TimeOfDay >= new TimeSpan(15, 0, 0) && now.TimeOfDay <= new TimeSpan(19, 0, 0);
        // Example: at 16:30 the expected time is 04:30 two days later; at 10:00 it is 15:00
        // tomorrow. Two minutes of tolerance covers the delay between scheduling and checking.
        DateTime expected = inside ? now.AddHours(36) : DateTime.Today.AddDays(1).AddHours(15);
        Assert.True(Math.Abs((fire - expected).TotalMinutes) < 2);
    }

    [Fact]
    public void DailyRewardsCycleFiftyToFiveHundredThenUnlockTheFifthDayPrize()
    {
        int[] rewards = { 50, 100, 200, 500 };
        for (int day = 0; day < 4; day++)
        {
            // Backdating by 25 hours makes a claim due at the next start.
            PersistenceEngine.Instance.DailyRewardLastDate = DateTime.Now.AddHours(-25);
            Restart();
            int before = PersistenceEngine.Instance.Currency;
            Do("wait 2", "click Claim", "wait 3");
            Assert.Equal(before + rewards[day], PersistenceEngine.Instance.Currency);
        }
        PersistenceEngine.Instance.DailyRewardLastDate = DateTime.Now.AddHours(-25);
        Restart();
        // The fifth day needs two Claim clicks, and it unlocks the golden bike instead of paying
        // cash.
        Do("wait 2", "click Claim", "click Claim", "wait 2");
        Assert.False(PersistenceEngine.Instance.StoreItems["Bike_Golden"].Locked);
        Assert.Equal(5, PersistenceEngine.Instance.DailyRewardPosition);
        Assert.Contains(NotificationService.Scheduled, n => n.AlertBody.Contains("$50"));
        // Without backdating, a restart skips the reward screen and goes to the title.
        Restart();
        Do("wait 2");
        Assert.StartsWith("screen: TopBar, Title", Screen());
    }

    [Fact]
    public void APaidRemoveAdsPurchaseTurnsAdsOffAndRemovesTheBanner()
    {
        // The product lookup returns null in this setup, yet the purchase below still goes
        // through.
        Assert.Null(IAPController.Instance.GetProduct("tricksremoveads"));
        ToTitle();
        Billing.SucceedNextPurchaseForTest();
        Do("click NoAds", "wait 2");
        Assert.False(SettingsController.Instance.Ads);
        Assert.False(IronSource.Agent.BannerVisible);
        Assert.True(Printed("[Tenjin] Transaction tricksremoveads"));
        // Pausing and waiting past the 60-second idle limit proves that interstitials stay off.
        Do("pause", "resume", "wait 62");
        Assert.False(Printed("[IronSource] showInterstitial"));
    }

    [Fact]
    public void TheSplashStaysUpUntilTheInitInterstitialShowsWhenRemoteSettingsAskForIt()
    {
        // The remote settings file is read at restart, so it is written before Restart.
        File.WriteAllText(Path.Combine(DataFolder, "remote.txt"), "StaticInterstitial=true\n");
        Restart();
        Do("wait 0.2");
        Assert.Contains("FakeSplash", ActiveScreens());
        Do("wait 3");
        Assert.True(Printed("[IronSource] showInterstitial Init"));
        Assert.Equal("screen: TopBar, DailyReward", ActiveScreens());
    }

    [Fact]
    public void DecliningTheGdprQuizKeepsTheServicesOffAcrossRestarts()
    {
        // A French locale makes the privacy quiz appear; the clicks decline, go back, then decline
        // again.
        StartIn("fr_FR.UTF-8");
        Do("click No", "wait 1", "click Back", "wait 1", "click No", "wait 1", "click Understand", "wait 1");
        Assert.DoesNotContain("PrivacyWindow", ActiveScreens());
        Restart();
        Do("wait 1");
        Assert.DoesNotContain("PrivacyWindow", ActiveScreens());
        // The disabled state must survive the restart, with no later re-enable logged.
        Assert.True(Printed("[UnityAnalytics] enabled False"));
        Assert.False(UnityEngine.Object.FindObjectOfType<FacebookController>().enabled);
        Assert.False(Printed("[UnityAnalytics] enabled True"));
    }
}
