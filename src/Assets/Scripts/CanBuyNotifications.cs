/*
 * Refreshes the four upgrade shop buttons every frame outside of play. For each upgrade it
 * compares the player's currency with that upgrade's current cost. When the upgrade is affordable
 * it shows the notification bubble, turns on the looping shine and colours the button gold;
 * otherwise it hides the bubble, stops the loop and greys the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanBuyNotifications : MonoBehaviour {

    /// <summary>
    /// Both arrays are indexed 0 speed, 1 boost, 2 tricks, 3 offline earnings and need at least
    /// four entries; every buyBubbles entry must carry a ShineAcross component.
    /// </summary>
    [SerializeField] GameObject[] notifBubbles;
    [SerializeField] Image[] buyBubbles;

    public Color gold;
    public Color grey;

    // Update is called once per frame
    void Update() {
        // Nothing changes during a race, so the buttons keep whatever state they had when play
        // began.
        if (!GameController.Instance._playing)
        {
            // The check is inclusive: currency exactly equal to the cost counts as affordable.
            if (PersistenceEngine.Instance.Currency >= UpgradeManager.Instance.CurrSpeedCost)
            {
                notifBubbles[0].SetActive(true);
                buyBubbles[0].gameObject.GetComponent<ShineAcross>().CanLoop = true;
                // The speed button's shine runs right to left while affordable and left to right
                // otherwise.
                buyBubbles[0].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.RightToLeft;
                buyBubbles[0].color = gold;
            }
            else
            {
                notifBubbles[0].SetActive(false);
                buyBubbles[0].gameObject.GetComponent<ShineAcross>().CanLoop = false;
                buyBubbles[0].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.LeftToRight;
                buyBubbles[0].color = grey;
            }

            // Boost, tricks and offline earnings repeat the same test against their own costs, and
            // each test drives only its own index.
            if (PersistenceEngine.Instance.Currency >= UpgradeManager.Instance.CurrBoostCost)
            {
                notifBubbles[1].SetActive(true);
                buyBubbles[1].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.RightToLeft;
                buyBubbles[1].gameObject.GetComponent<ShineAcross>().CanLoop = true;
                buyBubbles[1].color = gold;
            }
            else
            {
                notifBubbles[1].SetActive(false);
                buyBubbles[1].gameObject.GetComponent<ShineAcross>().CanLoop = false;
                buyBubbles[1].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.LeftToRight;
                buyBubbles[1].color = grey;
            }

            if (PersistenceEngine.Instance.Currency >= UpgradeManager.Instance.CurrTricksCost)
            {
                notifBubbles[2].SetActive(true);
                buyBubbles[2].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.RightToLeft;
                buyBubbles[2].gameObject.GetComponent<ShineAcross>().CanLoop = true;
                buyBubbles[2].color = gold;
            }
            else
            {
                notifBubbles[2].SetActive(false);
                buyBubbles[2].gameObject.GetComponent<ShineAcross>().CanLoop = false;
                buyBubbles[2].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.LeftToRight;
                buyBubbles[2].color = grey;
            }

            if (PersistenceEngine.Instance.Currency >= UpgradeManager.Instance.CurrOfflinesCost)
            {
                notifBubbles[3].SetActive(true);
                buyBubbles[3].gameObject.GetComponent<ShineAcross>().CanLoop = true;
                buyBubbles[3].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.LeftToRight;
                buyBubbles[3].color = gold;
            }
            else
            {
                notifBubbles[3].SetActive(false);
                buyBubbles[3].gameObject.GetComponent<ShineAcross>()._direction = ShineAcross.Direction.LeftToRight;
                buyBubbles[3].gameObject.GetComponent<ShineAcross>().CanLoop = false;
                buyBubbles[3].color = grey;
            }
        }
    }
}
