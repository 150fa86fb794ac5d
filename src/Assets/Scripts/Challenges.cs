/*
 * Singleton that counts flips, crashes and score. Per-race flips and score live only in this
 * object and are cleared by RaceReset. Each add method also bumps the matching lifetime total in
 * PersistenceEngine, copies it back into a public field and asks StoreController to refresh both
 * its store views. OnEnable seeds the lifetime crash, flip and score fields from storage.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class Challenges : MonoSingleton<Challenges> {

    public int flips;
    public int score;
    public int overallBikes;
    public int overallCrashes;
    public int overallScore;
    public int overallFlips;
    public int overallUnlocks;

    private void OnEnable()
    {
        overallCrashes = PersistenceEngine.Instance.OverallCrash;
        overallFlips = PersistenceEngine.Instance.OverallFlips;
        overallScore = PersistenceEngine.Instance.OverallScore;
    }

    public void RaceReset()
    {
        flips = 0;
        score = 0;
    }

    public void addFlip()
    {
        flips++;

        PersistenceEngine.Instance.OverallFlips++;
        overallFlips = PersistenceEngine.Instance.OverallFlips;

        StoreController.Instance.UpdateStore();
        StoreController.Instance.UpdateStore2();
    }

    public void addCrash()
    {
        
        PersistenceEngine.Instance.OverallCrash++;
        overallCrashes = PersistenceEngine.Instance.OverallCrash;

        StoreController.Instance.UpdateStore();
        StoreController.Instance.UpdateStore2(); 
    }

    public void addScore()
    {
        score += RotationManager.Instance.NewCoinsTotal;

        // OverallScore grows by the whole running race score after the new coins are added, not
        // only by the coins from this call.
        PersistenceEngine.Instance.OverallScore += score;
        overallScore = PersistenceEngine.Instance.OverallScore;

        StoreController.Instance.UpdateStore();
        StoreController.Instance.UpdateStore2();
    }

    public void unlockedPrizesCheck()
    {
        PersistenceEngine.Instance.CountUnlockedItems();
        // overallUnlocks is filled only here, from the count PersistenceEngine returns.
        overallUnlocks = PersistenceEngine.Instance.CountUnlockedItems();
    }
}
