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
        overallCrashes = MonoSingleton<PersistenceEngine>.Instance.OverallCrash;
        overallFlips = MonoSingleton<PersistenceEngine>.Instance.OverallFlips;
        overallScore = MonoSingleton<PersistenceEngine>.Instance.OverallScore;
    }

    public void RaceReset()
    {
        flips = 0;
        score = 0;
    }

    public void addFlip()
    {
        flips++;

        MonoSingleton<PersistenceEngine>.Instance.OverallFlips++;
        overallFlips = MonoSingleton<PersistenceEngine>.Instance.OverallFlips;

        MonoSingleton<StoreController>.Instance.UpdateStore();
        MonoSingleton<StoreController>.Instance.UpdateStore2();
    }

    public void addCrash()
    {
        
        MonoSingleton<PersistenceEngine>.Instance.OverallCrash++;
        overallCrashes = MonoSingleton<PersistenceEngine>.Instance.OverallCrash;

        MonoSingleton<StoreController>.Instance.UpdateStore();
        MonoSingleton<StoreController>.Instance.UpdateStore2(); 
    }

    public void addScore()
    {
        score += MonoSingleton<RotationManager>.Instance.NewCoinsTotal;

        MonoSingleton<PersistenceEngine>.Instance.OverallScore += score;
        overallScore = MonoSingleton<PersistenceEngine>.Instance.OverallScore;

        MonoSingleton<StoreController>.Instance.UpdateStore();
        MonoSingleton<StoreController>.Instance.UpdateStore2();
    }

    public void unlockedPrizesCheck()
    {
        MonoSingleton<PersistenceEngine>.Instance.CountUnlockedItems();
        overallUnlocks = MonoSingleton<PersistenceEngine>.Instance.CountUnlockedItems();
    }
}
