// The store's items (ScriptableObject assets): bikes and riders of every unlock kind, and the store item button prefab.
using UnityEngine;
using UnityEngine.UI;
using U = StoreItem.Unlock;

public static partial class TricksScene
{
    /// <summary>
    /// BuildCanvas fills these in, and AfterLoad reads them after the store controller has created
    /// the item buttons.
    /// </summary>
    static Transform bikesContent, ridersContent;

    // Bikes or riders; "default" is the free one. Each item's model prefab is named after it (the player's models).
    static StoreItem[] Items(StoreItem.Type type)
    {
        // Each tuple is (name, unlock kind, threshold). Each list has 14 entries, and index 0,
        // "default", is the only one with unlock kind None.
        var list = type == StoreItem.Type.Bike
            ? new (string, U, int)[] { ("default", U.None, 0), ("Scooter", U.Currency, 300), ("Chopper", U.Currency, 1500), ("Cruiser", U.RewardedAds, 4),
                ("Dirt", U.Instagram, 0), ("Golden", U.DailyReward, 0), ("Flipper", U.Flips, 10), ("Stunter", U.OverallFlips, 50), ("Scorer", U.Score, 200),
                ("Banker", U.OverallScore, 1000), ("Wrecker", U.Crashes, 3), ("Collector", U.Unlocks, 4), ("Veteran", U.Level, 3), ("Premium", U.IAP, 0) }
            : new (string, U, int)[] { ("default", U.None, 0), ("Kid", U.Currency, 300), ("Punk", U.Currency, 1500), ("Ninja", U.RewardedAds, 4),
                ("Model", U.Instagram, 0), ("King", U.DailyReward, 0), ("Acrobat", U.Flips, 15), ("Pro", U.OverallFlips, 100), ("Hustler", U.Score, 400),
                ("Tycoon", U.OverallScore, 3000), ("Dummy", U.Crashes, 5), ("Hoarder", U.Unlocks, 6), ("Legend", U.Level, 5), ("VIP", U.IAP, 0) };
        var items = new StoreItem[list.Length];
        for (int i = 0; i < list.Length; i++)
        {
            var (name, by, n) = list[i];
            var it = items[i] = ScriptableObject.CreateInstance<StoreItem>();
            it.name = it.Name = name;
            // The type's enum name prefixes the item name, for example "Bike_Scooter".
            it.ID = type + "_" + name;
            it.ItemType = type;
            it.UnlockBy = by;
            // Only the None item starts unlocked.
            it.Locked = by != U.None;
            // Every threshold field gets the same n, so AfterLoad can read n back from Level for
            // any unlock kind.
            it.CurrencyAmount = it.Flips = it.OverallFlips = it.Score = it.OverallScore = it.Crashes = it.Unlocks = it.Level = n;
            it.Sprite = new Sprite();
            it.Prefab = Host.Prefab(Obj(name, null, typeof(MeshRenderer)));
            // The hue runs with the index: i = 0 gives (0, 0.5, 1), and i = 13 gives about (0.93,
            // 0.5, 0.07).
            it.Prefab.GetComponent<MeshRenderer>().material = new Material { name = name, color = new Color(i / 14f, 0.5f, 1f - i / 14f) };
        }
        return items;
    }

    // The store's item button: preview, action image (select / video / buy / claim ... sprites), claim shine, flash, video counter.
    static GameObject StoreItemPrefab()
    {
        var p = Obj("StoreItem", null, typeof(RectTransform), typeof(Image), typeof(Button));
        var c = p.AddComponent<StoreItemController>();
        // Clicking anywhere on the item calls ButtonUse.
        On(p, c.ButtonUse);
        var t = p.transform;
        var action = Img("Action", t);
        var glow = Img("Glow", action.transform);
        var flash = Set(glow.gameObject.AddComponent<Flash>(), "_image", glow);
        var shineImage = Img("Shine", action.transform);
        var shine = Set(action.gameObject.AddComponent<ShineAcross>(), "_shineTransform", shineImage.rectTransform, "_flasher", flash);
        // The shine, glow and flash start off and transparent.
        shine.enabled = false;
        glow.gameObject.SetActive(false);
        shineImage.gameObject.SetActive(false);
        var flashImage = Img("Flash", t);
        flashImage.color = new Color(1, 1, 1, 0);
        flashImage.gameObject.SetActive(false);
        var counter = Label("Videos", t, "");
        counter.gameObject.SetActive(false);
        // AfterLoad finds this label by its name, "Unlock".
        Label("Unlock", t, "");
        Set(c, "_previewImage", Img("Preview", t), "_actionImage", action, "_flashImage", flashImage, "_achievementCounter", counter,
            "_rewardedVideoImage", Sprite("video"), "_selectImage", Sprite("select"), "_instagramFollowImage", Sprite("instagram"),
            "_dailyRewardImage", Sprite("daily reward"), "_purchaseImage", Sprite("buy"), "_claimImage", Sprite("claim"), "_unlockImage", Sprite("unlock"),
            "_shineEffect", shine, "_rvWatchedClip", new AudioClip("video watched"));
        return Host.Prefab(p);
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    // After StoreController made the item buttons: name each after its item (the word to click) and show its unlock rule.
    static void AfterLoad()
    {
        foreach (var content in new[] { bikesContent, ridersContent })
            foreach (Transform t in content)
            {
                var item = t.GetComponent<StoreItemController>().Item;
                // Each button is renamed to its item's name, so "click Scooter" reaches the
                // matching button.
                t.name = item.Name;
                int n = item.Level;
                // For example, Scooter shows "$300". RewardedAds reads RVNeeded instead of n, and
                // IAP falls to the default case.
                t.Find("Unlock").GetComponent<TMPro.TextMeshProUGUI>().text = item.UnlockBy switch
                {
                    U.None => "free", U.Currency => "$" + n, U.RewardedAds => "watch " + item.RVNeeded + " videos", U.Instagram => "follow on Instagram",
                    U.DailyReward => "daily reward prize", U.Flips => n + " flips in one race", U.OverallFlips => n + " lifetime flips",
                    U.Score => "earn $" + n + " in one race", U.OverallScore => "$" + n + " lifetime earnings", U.Crashes => n + " crashes total",
                    U.Unlocks => n + " total unlocks", U.Level => n + " races finished", _ => "in-app purchase"
                };
            }
    }
}
