/*
 * Updates the race HUD: the level labels once on enable, then every frame the currency, the coins
 * from rotations and the player's ordinal race position from PositionManager.
 */
using UnityEngine;
using TMPro;

public class GameplayScreenManager : MonoBehaviour{

    [SerializeField]
    private TextMeshProUGUI currentPosT, currencyT, currentLevelT, nextLevelT, rotationCoins;

    /// <summary>
    /// Starts at 100 so the position label is written on the first frame, unless PlayerPos is
    /// itself 100.
    /// </summary>
    int currentPos = 100;

    private void OnEnable()
    {
        currentLevelT.text = (PersistenceEngine.Instance.Level + 1) + string.Empty;
        nextLevelT.text = (PersistenceEngine.Instance.Level + 2) + string.Empty;
        // Shown here without the dollar sign; Update adds it from the first frame on.
        currencyT.text = PersistenceEngine.Instance.Currency.ToString();
    }

    private void Update()
    {
        currencyT.text = "$" + PersistenceEngine.Instance.Currency.ToString();
        rotationCoins.text = "$" + RotationManager.Instance.NewCoinsTotal.ToString();

        if(currentPos == 0 || currentPos == 1)
        {
            currentPosT.text = "1st";
        }

        if (PositionManager.Instance.PlayerPos != currentPos)
        {
            currentPos = PositionManager.Instance.PlayerPos;
            currentPosT.text = AddOrdinal(currentPos);
           
            if(currentPos == 0)
            {
                currentPosT.text = "1st";
            }
        }
    }

    public static string AddOrdinal(int num)
    {
        // Zero and negatives read as first, and 11, 12 and 13 modulo 100 take "th", so 112 gives
        // "112th" while 22 gives "22nd" and 101 gives "101st".
        if (num <= 0) return "1st";

        switch (num % 100)
        {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        switch (num % 10)
        {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }
}
