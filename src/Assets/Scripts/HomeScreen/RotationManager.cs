/*
 * Counts tricks during a race and turns each one into coins worth UpgradeManager.CurrTricks, shown
 * on a popup label.
 */
using TMPro;
using UnityEngine;

public class RotationManager : MonoSingleton<RotationManager>
{
    [SerializeField] private TextMeshProUGUI tricksT;
    ScaleRotateEffect scaleScript;
    bool scale;

    public int rotations;
    /// <summary>
    /// NewCoins covers the current trick run and is cleared by ResetRotation. NewCoinsTotal spans
    /// the whole race, is cleared only by RaceStart, and is the amount the crash screen pays.
    /// </summary>
    public int NewCoins;
    public int NewCoinsTotal;
    int coins;

    void Awake()
    {
            base.Awake();
            scaleScript = tricksT.GetComponent<ScaleRotateEffect>();
    }

    public void RaceStart()
    {
        NewCoins = 0;
        NewCoinsTotal = 0;
    }

    public void ResetRotation()
    {
        if (tricksT != null)
        {
            tricksT.gameObject.SetActive(false);
        }
        rotations = 0;
        NewCoins = 0;
    }

    /// <summary>
    /// With CurrTricks at 2, the third trick shows "3 tricks" and "$6".
    /// </summary>
    public void RotationCounter()
    {
        Challenges.Instance.addFlip();
        rotations++;
        scaleScript.Animate();
        NewCoins += UpgradeManager.Instance.CurrTricks;
        NewCoinsTotal += UpgradeManager.Instance.CurrTricks;
        tricksT.text = rotations + " tricks\n" + "$" + NewCoins;
        tricksT.gameObject.SetActive(true);
    }
}
