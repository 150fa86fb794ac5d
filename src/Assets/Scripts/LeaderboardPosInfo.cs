using UnityEngine;
using TMPro;

/// <summary>
/// Holds one leaderboard row's name and score labels for other code to fill in.
/// </summary>
public class LeaderboardPosInfo : MonoBehaviour {

    public TextMeshProUGUI name, score;

}
