// The scene's canvas: every screen CanvasController holds, the popups, the GDPR window and the fake splash screen,
// each button's onClick holding the method(s) the game's button calls.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class TricksScene
{
    /// <summary>
    /// Screen&lt;T&gt; and the top-level objects parent to this, so BuildCanvas sets it before its
    /// first Screen call.
    /// </summary>
    static Transform canvas;

    /// <summary>
    /// Each screen gets its controller. Private serialized fields are filled by name through Set,
    /// and buttons get handler methods as listeners. Method groups such as ae.ButtonStore are bound
    /// here, so shared fields like ae, store, upgrades, iron and gdpr's controllers must be
    /// assigned before this runs. The lambdas read social and upgrades only when clicked.
    /// </summary>
    static void BuildCanvas()
    {
        var root = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas));
        canvas = root.transform;
        var cc = root.AddComponent<CanvasController>();
        // The canvas controller starts in the main-menu state, matching the Title screen, which is
        // the one screen built active.
        cc.InMainMenu = true;
        var topBar = Img("TopBar", canvas).gameObject;
        // Added to screens so the "screen" command lists the top bar whenever it is active.
        screens.Add(topBar);

        // Title: coins, highscore, level, upgrades, mode buttons, +coins video, offerwall, expandable settings menu.
        var title = Screen<TitleScreenController>("Title", true);
        var t = title.transform;
        var coins = Label("Coins", t, "$0");
        var hsIcon = Img("HighscoreIcon", t);
        var hs = Label("Highscore", t, "0");
        var lvl = Label("Race level", t, "LVL: 1");
        var levelsBox = Img("LevelsBox", t).gameObject;
        var levelDesc = Label("Level description", levelsBox.transform, "");
        var levelDone = Label("Level complete", t, "LEVEL COMPLETE!");
        // The effect is a child of the label, so deactivating levelDone hides both.
        Label("Level complete fx", levelDone.transform, "").gameObject.AddComponent<OutwardTextEffect>();
        levelDone.gameObject.SetActive(false);
        var hand = Obj("Hand", t, typeof(HorizontalMovement));
        hand.GetComponent<SpriteRenderer>().sprite = new Sprite();
        // Set takes name/value pairs and returns the component. Here the hand moves over 1 second
        // across 60 units, and it is handed to the title controller as _instructions below.
        var hm = Set(hand.GetComponent<HorizontalMovement>(), "_duration", 1f, "_distance", 60f);
        hm.enabled = false;
        Label("Hint", t, "Hold to ride, hold in the air to flip");
        var dot = Label("Store notice", t, "!").gameObject;
        dot.AddComponent<GUIJump>();
        Btn("Start", t, title.ButtonStart);
        // Each Action becomes its own listener, added in order: the title controller's handler
        // first, then ae's.
        Btn("Store", t, title.ButtonStore, ae.ButtonStore);
        var levelsB = Btn("Levels", t, title.ButtonLevelsMode, ae.ButtonLevelsMode);
        var endlessB = Btn("Endless", t, title.ButtonEndlessMode, ae.ButtonEndlessMode);
        var video = Btn("Video", t, title.ButtonPlus100RV);
        var plus = Label("Video reward", video.transform, "+$100");
        Btn("Offerwall", t, title.ButtonOfferwall);
        // Built with no handler so the ExpandableMenu can be added first. Its OnButtonPress is
        // then hooked with On.
        var gear = Btn("Settings", t);
        var em = gear.AddComponent<ExpandableMenu>();
        On(gear, em.OnButtonPress, ae.ButtonSettings);
        var menu = Img("SettingsMenu", t);
        Set(em, "_expandableMenu", menu);
        var ssc = menu.gameObject.AddComponent<SettingsScreenController>();
        var m = menu.transform;
        // Music calls the settings object directly. Haptic, Restore, Leaderboard and Privacy go
        // through the settings-menu controller.
        var music = Btn("Music", m, settings.ToggleMusic);
        var haptic = Btn("Haptic", m, ssc.ButtonHaptic);
        Btn("Restore", m, ssc.ButtonRestoreIAP);
        Btn("Leaderboard", m, ssc.ButtonLeaderboard);
        var privacy = Btn("Privacy", m, ssc.ButtonPrivacy);
        Btn("NoAds", m, title.ButtonRemoveAds);
        Btn("Share", m, title.ButtonShare, ae.ButtonShare);
        // These lambdas read social at click time and pass an empty string.
        Btn("Facebook", m, () => social.OpenFacebook(""));
        Btn("Instagram", m, title.ButtonInstagram, ae.ButtonInstagram);
        Btn("Twitter", m, () => social.OpenTwitter(""));
        Btn("Snapchat", m, () => social.OpenSnapchat(""));
        var ups = Obj("Upgrades", t).transform;
        // Parallel arrays: index i names the button and the prefix of that upgrade's fields.
        string[] kind = { "Speed", "Boost", "Tricks", "Offline" }, field = { "_Speed", "_Boost", "_Flip", "_Offline" };
        var bubbles = new GameObject[4];
        var buy = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // A for loop's i is one variable shared by every lambda, so n is copied per pass.
            // Speed calls Upgrade(1) and Offline calls Upgrade(4).
            int n = i + 1;
            var b = Btn(kind[i], ups, () => upgrades.Upgrade(n));
            buy[i] = b.GetComponent<Image>();
            // For i = 0 the fields are "_SpeedPrice", "_SpeedCurrentValue" and
            // "_SpeedCurrentLevel". For i = 3 the level label goes to the field named
            // "_OffliceCurrentLevel".
            Set(upgrades, field[i] + "Price", Label(kind[i] + " price", b.transform, ""), field[i] + "CurrentValue", Label(kind[i] + " value", b.transform, ""),
                i == 3 ? "_OffliceCurrentLevel" : field[i] + "CurrentLevel", Label(kind[i] + " level", b.transform, ""));
            bubbles[i] = Label(kind[i] + " can buy", b.transform, "!").gameObject;
            Set(buy[i].gameObject.AddComponent<ShineAcross>(), "_shineTransform", Img("Shine", b.transform).rectTransform);
        }
        // Both arrays are in Speed, Boost, Tricks, Offline order, the same order as the Upgrade
        // numbers 1 to 4.
        Set(canBuy, "notifBubbles", bubbles, "buyBubbles", buy);

        // Continue (revive by video), store, daily reward, offline earnings, no-video window.
        var cont = Screen<ContinueScreenController>("Continue");
        var ct = cont.transform;
        var soClose = Label("So close", ct, "So close! Revive?");
        Btn("Continue", ct, cont.ButtonContinue, ae.ButtonContinue);
        Btn("NoThanks", ct, cont.ButtonNoThanks, ae.ButtonNoThanks);
        // The revive countdown is 5 seconds.
        Set(cont, "_reviveSeconds", 5, "_timerImage", Img("Timer", ct), "_soCloseImage", soClose.gameObject);

        // The header sits on the canvas, outside the store screen. It starts hidden, and the store
        // controller gets it as _shopHeader.
        var header = Obj("StoreHeader", canvas);
        Label("Store title", header.transform, "STORE");
        header.SetActive(false);
        var ss = Screen<StoreScreenController>("Store");
        var st = ss.transform;
        var sCoins = Label("Coins", st, "$0");
        var bikesTab = Btn("Bikes", st, store.UpdateStore);
        var ridersTab = Btn("Riders", st, store.UpdateStore2);
        var bikesScroll = Obj("BikesScroll", st, typeof(ScrollRect));
        var ridersScroll = Obj("RidersScroll", st, typeof(ScrollRect));
        // These two parents receive the item buttons the store controller creates from the prefab.
        // AfterLoad later renames them.
        bikesContent = Obj("Content", bikesScroll.transform).transform;
        ridersContent = Obj("Content", ridersScroll.transform).transform;
        bikesScroll.GetComponent<ScrollRect>().content = (RectTransform)bikesContent;
        ridersScroll.GetComponent<ScrollRect>().content = (RectTransform)ridersContent;
        var sVideo = Btn("Video", st, ss.ButtonPlus100RV);
        var sVideoLabel = Label("Video reward", sVideo.transform, "+$100");
        Btn("Offerwall", st, ss.ButtonOfferwall);
        Btn("Close", st, ss.ButtonBack);
        Set(ss, "_currencyLabel", sCoins, "_videoText", sVideoLabel, "_shopHeader", header);
        // The bike list pairs with the Bikes tab, scroll, underline and parent, and the rider list
        // pairs with the "2" fields.
        Set(store, "_items", bikes, "_items2", riders, "_guiItemPrefab", StoreItemPrefab(), "_itemsParent", bikesContent, "_itemsParent2", ridersContent,
            "_bikesScroll", bikesScroll, "_ridersScroll", ridersScroll, "_bikesUnderline", Img("Underline", bikesTab.transform).gameObject,
            "_ridersUnderline", Img("Underline", ridersTab.transform).gameObject);

        var dr = Screen<DailyRewardScreenController>("DailyReward");
        var dt = dr.transform;
        Label("Daily title", dt, "DAILY REWARD");
        var dCoins = Label("Coins", dt, "$0");
        var box = Obj("Days", dt).transform;
        var days = new Image[5];
        string[] prize = { "$50", "$100", "$200", "$500", "new bike or rider" };
        // The assignment inside the call keeps each day's image. Day 1 shows "$50", and so on up
        // to day 5.
        for (int i = 0; i < 5; i++) Label("Day " + (i + 1), (days[i] = Img("Day" + (i + 1), box)).transform, prize[i]);
        var claim = Btn("Claim", dt, dr.ButtonClaim);
        var dDouble = Btn("Double", dt, dr.ButtonRewardVideo);
        dDouble.SetActive(false);
        var dClose = Btn("Close", dt, dr.ButtonClose);
        var closePanel = Img("ClosePanel", dt).gameObject;
        closePanel.SetActive(false);
        var banner = Img("ItemUnlockedBanner", dt).transform;
        // A zero scale makes the banner invisible while it stays active.
        banner.localScale = Vector3.zero;
        // The fifth-day prizes are every bike or rider whose unlock kind is DailyReward, with
        // bikes first. Both reward screens also get the title's coin label.
        Set(dr, "_spriteFlashMaterial", new Material { name = "SpriteFlash" }, "_diamondsLabel", dCoins, "_titleScreenDiamondsLabel", coins,
            "_dayOneImage", days[0], "_dayTwoImage", days[1], "_dayThreeImage", days[2], "_dayFourImage", days[3], "_dayFiveImage", days[4],
            "_dayOneDone", new Sprite(), "_dayTwoDone", new Sprite(), "_dayThreeDone", new Sprite(), "_dayFourDone", new Sprite(), "_dayFiveDone", new Sprite(),
            "_claimButton", claim, "_rewardedVideoButton", dDouble, "_closeButton", dClose.AddComponent<ButtonFader>(),
            "_fifthDayPrizes", Array.FindAll(Concat(bikes, riders), i => i.UnlockBy == StoreItem.Unlock.DailyReward),
            "_itemUnlockedBallParent", Obj("UnlockedItem", dt).transform, "_itemUnlockedText", banner, "_dailyRewardBox", box, "_closePanel", closePanel);

        var off = Screen<OfflineTimer>("OfflineEarnings");
        var ot = off.transform;
        Label("Offline title", ot, "WHILE YOU WERE AWAY");
        var earnings = Label("Earnings", ot, "$0");
        var oClaim = Btn("Claim", ot, off.ButtonClaim);
        var oDouble = Btn("Double", ot, off.ButtonRewardVideo);
        Btn("Close", ot, off.ButtonClose);
        // The earnings label serves as both _diamondsLabel and _earnings.
        Set(off, "_spriteFlashMaterial", new Material { name = "SpriteFlash" }, "_diamondsLabel", earnings, "_titleScreenDiamondsLabel", coins,
            "_earnings", earnings, "_claimButton", oClaim, "_TwoXclaimButton", oDouble);

        var noRV = Screen<NoRVScreenController>("NoVideo");
        Label("No video", noRV.transform, "No video available right now");
        // OK closes through the canvas controller, not the screen's own controller.
        Btn("OK", noRV.transform, cc.HideNoRVWindow);

        // Race end (leaderboard of 10, Next opens the reward popup), race crash, gameplay HUD, processing.
        var re = Screen<RaceEndScreenController>("RaceEnd");
        var rt = re.transform;
        Label("Race end title", rt, "RACE OVER");
        var rows = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Rows are named Row1 to Row10, with labels "#1" and "#1 score" up to "#10".
            rows[i] = Obj("Row" + (i + 1), rt);
            var info = rows[i].AddComponent<LeaderboardPosInfo>();
            info.name = Label("#" + (i + 1), rows[i].transform, "");
            info.score = Label("#" + (i + 1) + " score", rows[i].transform, "");
        }
        re.winningsT = Label("Winnings", rt, "");
        Btn("Next", rt, re.NextButton);
        var popUp = Obj("RewardPopup", rt);
        // The popup is not a Screen but is registered in screens so the "screen" command reports
        // it when shown.
        screens.Add(popUp);
        // Collect and Double live inside the popup, so they are clickable only while it is active.
        var collect = Btn("Collect", popUp.transform, re.ButtonClaim);
        var reDouble = Btn("Double", popUp.transform, re.ButtonRewardVideo);
        popUp.SetActive(false);
        Set(re, "popUp", popUp, "leaderboardObjects", rows, "_rewardLabelAmount", Label("Double amount", reDouble.transform, ""),
            "_rewardLabelAmount1", Label("Collect amount", collect.transform, ""),
            "playerNames", new[] { "Max", "Lena", "Kai", "Zoe", "Finn", "Mia", "Leo", "Ava", "Noah", "Ivy", "Sam", "Rosa" });

        var rc = Screen<RaceCrashScreenController>("RaceCrash");
        var rct = rc.transform;
        Label("Crash title", rct, "CRASHED!");
        var reward = Label("Reward", rct, "");
        var rcCollect = Btn("Collect", rct, rc.ButtonClaim);
        var rcDouble = Btn("Double", rct, rc.ButtonRewardVideo);
        Set(rc, "_rewardLabel", reward, "_rewardLabelAmount", Label("Double amount", rcDouble.transform, ""),
            "_rewardLabelAmount1", Label("Collect amount", rcCollect.transform, ""));

        var gameplay = Obj("Gameplay", canvas);
        screens.Add(gameplay);
        var h = gameplay.transform;
        Set(gameplay.AddComponent<GameplayScreenManager>(), "currentPosT", Label("Position", h, ""), "currencyT", Label("Coins", h, ""),
            "currentLevelT", Label("Level", h, ""), "nextLevelT", Label("Next level", h, ""), "rotationCoins", Label("Trick coins", h, ""));
        var slider = Obj("Distance", h, typeof(Slider));
        // The distance bar gets the slider and its two end labels, which the "screen" command
        // prints as value of max.
        Set(distanceBar, "slider", slider.GetComponent<Slider>(), "currentT", Label("From level", slider.transform, ""), "nextT", Label("To level", slider.transform, ""));
        var perfect = Label("Perfect", h, "PERFECT LANDING!").gameObject;
        perfect.SetActive(false);
        // The perfect-landing label starts inactive.
        Set(pc, "speedT", Label("Speed", h, ""), "PerfectLandingT", perfect);
        var tricks = Label("Tricks", h, "");
        tricks.gameObject.AddComponent<ScaleRotateEffect>();
        tricks.gameObject.SetActive(false);
        Set(rotation, "tricksT", tricks);
        var scoreLabel = Label("Score", h, "0");
        scoreLabel.gameObject.SetActive(false); // endless-mode score, unused by the levels race
        Set(score, "_scoreLabel", scoreLabel);
        gameplay.SetActive(false);

        var processing = Obj("Processing", canvas);
        screens.Add(processing);
        Label("Processing text", processing.transform, "Processing...");
        processing.SetActive(false);

        var fx = Obj("CurrencyEffect", canvas);
        // The coin is made into a prefab by Host.Prefab. The same clip serves as both the pop and
        // the hit sound.
        var coin = Host.Prefab(Obj("Coin", null, typeof(RectTransform), typeof(Image)));
        var fxSound = new AudioClip("coin");
        // Coins start at the "From" child and end at the title screen's coin label. The values 5
        // and 10 go to _min and _max.
        var currencyFx = Set(fx.AddComponent<CurrencySpreadEffect>(), "_startRectTransform", (RectTransform)Obj("From", fx.transform).transform,
            "_endRectTransform", coins.rectTransform, "_currency", coin, "_min", 5, "_max", 10, "_fixedZ", true, "_shouldRotate", true,
            "_audioSource", fx.AddComponent<AudioSource>(), "_currencyPopSFX", fxSound, "_currencyHitLabelSFX", fxSound);
        var fade = Img("FadeOut", canvas);
        // Alpha 0 starts the fade panel fully transparent. The flasher below starts as transparent
        // white.
        fade.color = new Color(0, 0, 0, 0);
        Set(gc, "_fadeOutPanel", fade);
        var flasher = Img("Flasher", canvas);
        flasher.color = new Color(1, 1, 1, 0);
        Set(sky, "_flasher", flasher);

        // Popups: challenge progress (store) and item unlocked (with use-now).
        var cPop = Obj("ChallengePopup", canvas);
        screens.Add(cPop);
        // The two popups' public fields are set directly, not through Set. Each popup holds its
        // own root as PopUP.
        challengesText.taskText = Label("Task", cPop.transform, "");
        challengesText.UnlockText = Label("Progress", cPop.transform, "");
        challengesText.spawnPos = Obj("Preview", cPop.transform).transform;
        challengesText.PopUP = cPop;
        Btn("OK", cPop.transform, challengesText.closeText);
        cPop.SetActive(false);
        var uPop = Obj("UnlockPopup", canvas);
        screens.Add(uPop);
        Label("Unlock title", uPop.transform, "NEW ITEM UNLOCKED!");
        unlockedPopUp.UnlockText = Label("Unlocked for", uPop.transform, "");
        unlockedPopUp.spawnPos = Obj("Preview", uPop.transform).transform;
        unlockedPopUp.PopUP = uPop;
        Btn("Use", uPop.transform, unlockedPopUp.changeToNew);
        Btn("Later", uPop.transform, unlockedPopUp.closePopUp);
        uPop.SetActive(false);

        // Game-over and themes screens: nothing in the game opens them (inactive), they work when shown.
        var go = Screen<GameOverScreenController>("GameOver");
        var g = go.transform;
        var goScore = Txt("Score", g, "$0");
        var goBest = Txt("Best", g, "0");
        var beat = Obj("ReviveTimer", g, typeof(ScaleBeat));
        var revive = Btn("Revive", g, go.ButtonRevive);
        Btn("Restart", g, go.ButtonRestart);
        Btn("Rate", g, go.ButtonRate);
        Btn("Share", g, go.ButtonShare);
        Btn("Missions", g, go.ButtonMissions);
        var notice = Obj("UnlockNotice", g, typeof(Wiggle));
        var goHint = Img("Instructions", g).gameObject.AddComponent<GUIHorizontalMovement>();
        Set(goHint, "_duration", 1f, "_distance", 40f).enabled = false;
        Set(go, "_reviveSeconds", 5, "_scoreLabel", goScore, "_highscoreLabel", goBest, "_reviveCounterLabel", Txt("Seconds", beat.transform, "5"),
            "_reviveButton", revive, "_newHighscoreImage", Img("NewHighscore", g).gameObject, "_unlockNotice", notice, "_instructions", goHint,
            "_highscorePS", Host.Prefab(Obj("HighscoreParticles", null, typeof(ParticleSystem))), "_unlockImage", Img("UnlockImage", g).gameObject,
            "_wiggleScript", notice.GetComponent<Wiggle>());

        var themes = Screen<ThemesScreenController>("Themes");
        var scroll = Obj("ThemesScroll", themes.transform, typeof(ScrollRect));
        var content = (RectTransform)Obj("Content", scroll.transform).transform;
        var items = new RectTransform[3];
        // The three themes are laid out 300 apart along x, at 0, 300 and 600.
        for (int i = 0; i < 3; i++) (items[i] = Img("Theme" + (i + 1), content).rectTransform).anchoredPosition = new Vector2(300 * i, 0);
        Set(scroll.AddComponent<ScrollSnapZoom>(), "_scrollPanelTransform", content, "_items", items, "_center", (RectTransform)Obj("Center", themes.transform).transform,
            "_scrollPanel", scroll.GetComponent<ScrollRect>());
        Btn("Back", themes.transform, themes.ButtonBack);

        // GDPR consent quiz: labels hold the English texts that SimpleLocalization translates.
        var gdpr = Obj("GDPR", canvas).AddComponent<GDPRScreenController>();
        var win = Obj("PrivacyWindow", gdpr.transform);
        screens.Add(win);
        Transform s1 = Obj("Step1", win.transform).transform, s2 = Obj("Step2", win.transform).transform, s3 = Obj("Step3", win.transform).transform;
        var close = Btn("Close", win.transform, gdpr.ButtonClose);
        close.SetActive(false); // shown once the quiz has been answered
        GameObject tick = null;
        // Besides returning the button's Text, Choice leaves that button's new tick image in tick.
        Text Choice(string name, Transform p, string text, Action a) { var b = Btn(name, p, a); tick = Img("Tick", b.transform).gameObject; return Txt(name + " text", b.transform, text); }
        // C# evaluates arguments left to right, so each "_...Tick", tick pair reads the tick made
        // by the Choice call just before it.
        Set(gdpr, "_facebookController", fb, "_oneSignalController", oneSignal, "_tenjinController", tenjin, "_gameAnalyticsInitObject", gaObject,
            "_ironSourceController", iron, "_mainWindow", win, "_buttonsAndLabels", new Transform[0],
            "_step1", s1.gameObject, "_step1TitleText", Txt("Title", s1, "Welcome to Tricks"),
            "_step1Description1Text", Txt("Text", s1, "To comply with new privacy laws, we need to ask you the following questions."),
            "_step1Description2Text", Txt("Question", s1, "Are you over 16 years old?"),
            "_step1YesText", Choice("Yes", s1, "YES", gdpr.ButtonStep1Yes), "_step1YesTick", tick,
            "_step1NoText", Choice("No", s1, "NO", gdpr.ButtonStep1No), "_step1NoTick", tick,
            "_step1MoreInfoText", Choice("MoreInfo", s1, "More Info", gdpr.ButtonMoreInfo),
            "_step2", s2.gameObject, "_step2TitleText", Txt("Title", s2, "Age Verification"),
            "_step2DescriptionText", Txt("Text", s2, "You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data."),
            "_step2IUnderstandText", Choice("Understand", s2, "I UNDERSTAND", gdpr.ButtonStep2IUnderstand), "_step2IUnderstandTick", tick,
            "_step2BackText", Choice("Back", s2, "Back", gdpr.ButtonStep2Back),
            "_step3", s3.gameObject, "_step3TitleText", Txt("Title", s3, "Your Privacy Rights"),
            "_step3Description1Text", Txt("Text", s3, "Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin."),
            "_step3Description2Text", Txt("Question", s3, "May we use and share your device data when we show adverts?"),
            "_step3NoticeText", Txt("Notice", s3, "You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings."),
            "_step3YesText", Choice("Yes", s3, "YES", gdpr.ButtonStep3Yes), "_step3YesTick", tick,
            "_step3NoText", Choice("No", s3, "NO", gdpr.ButtonStep3No), "_step3NoTick", tick,
            "_step3MoreInfoText", Choice("MoreInfo", s3, "More Info", gdpr.ButtonMoreInfo),
            "_closeButton", close);
        // The settings menu is wired last among its users because its privacy controller, gdpr,
        // only exists from the step above.
        Set(ssc, "_toggleMusicButton", music.GetComponent<Button>(), "_toggleHapticButton", haptic.GetComponent<Button>(),
            "_hapticOnSprite", new Sprite(), "_hapticOffSprite", new Sprite(), "_privacyButton", privacy, "_privacyController", gdpr);

        // The fake splash screen, on top: the one object that TitleScreenController and IronSourceController hold.
        var splash = Obj("FakeSplash", canvas);
        screens.Add(splash);
        Set(splash.AddComponent<FakeSplashScreenController>(), "_iPhoneXSplashScreen", Img("SplashX", splash.transform).gameObject,
            "_notiPhoneXSplashScreen", Img("Splash", splash.transform).gameObject);
        Label("Logo", splash.transform, "TRICKS");
        // The splash object is shared: iron receives it here, and the title controller receives it
        // below.
        Set(iron, "_fakeSplashScreen", splash);

        // The title and canvas controllers are filled at the end because they refer to objects
        // built across the whole method.
        Set(title, "_levelsModeButton", levelsB, "_endlessModeButton", endlessB, "_levelsBox", levelsBox, "_highscore", hs, "_currency", coins,
            "_levelDescription", levelDesc, "_levelCompleteLabel", levelDone, "_highscoreIcon", hsIcon, "_instructions", hm, "_expandableMenu", em,
            "_scoreLabelT", lvl, "_plusCoinsLabel", plus, "_fakeSplashScreen", splash, "_storeNoticeDot", dot);
        Set(cc, "_titleScreenController", title, "_continueScreenController", cont, "_storeScreenController", ss, "_dailyRewardScreenController", dr,
            "_OfflineRewardScreenController", off, "_noRVScreenController", noRV, "_raceEndScreenController", re, "_raceCrashScreenController", rc,
            "_currencyEffect", currencyFx, "_gameplayScreen", gameplay, "_processingScreen", processing, "_gameController", gc, "_topBar", topBar);
    }

    /// <summary>
    /// Screens parent to canvas, get registered in screens, and start inactive unless active is
    /// true.
    /// </summary>
    static T Screen<T>(string name, bool active = false) where T : Component
    {
        var s = Obj(name, canvas).AddComponent<T>();
        if (s is MenuController) Set(s, "_buttonsAndLabels", new Transform[0]); // nothing pops: screens change at once
        screens.Add(s.gameObject);
        s.gameObject.SetActive(active);
        return s;
    }

    /// <summary>
    /// Every button gets an Image with a blank sprite plus a Button. Any number of handlers can be
    /// passed, including none.
    /// </summary>
    static GameObject Btn(string name, Transform parent, params Action[] onClick)
    {
        var b = Obj(name, parent, typeof(Image), typeof(Button));
        b.GetComponent<Image>().sprite = new Sprite();
        On(b, onClick);
        return b;
    }

    static void On(GameObject button, params Action[] onClick)
    {
        // Listeners are added in the order given and are never removed.
        foreach (var a in onClick) button.GetComponent<Button>().onClick.AddListener(a);
    }

    static Image Img(string name, Transform parent)
    {
        // Images get a blank sprite.
        var i = Obj(name, parent, typeof(Image)).GetComponent<Image>();
        i.sprite = new Sprite();
        return i;
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text)
    {
        var l = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        l.text = text;
        return l;
    }

    static Text Txt(string name, Transform parent, string text)
    {
        var l = Obj(name, parent).AddComponent<Text>();
        l.text = text;
        return l;
    }

    /// <summary>
    /// Copies a then b into a new array of combined length. For 14 bikes and 14 riders the result
    /// holds 28, with bikes at 0–13.
    /// </summary>
    static StoreItem[] Concat(StoreItem[] a, StoreItem[] b)
    {
        var r = new StoreItem[a.Length + b.Length];
        a.CopyTo(r, 0);
        b.CopyTo(r, a.Length);
        return r;
    }
}
