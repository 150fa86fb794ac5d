/*
 * Tracks race standings each frame. The player and nine spawned racers are sorted by z, the leader
 * gets a crown, and the player's 1-based place is stored in PlayerPos.
 */
using System;
using UnityEngine;

public class PositionManager : MonoSingleton<PositionManager>
{
[SerializeField] GameObject Player;
[SerializeField] private GameObject[] racersPos;
public int PlayerPos;
    /// <summary>
    /// Index 0 holds the player and indices 1 to 9 take SpawnedRacer[0..8], so RacersManager must
    /// spawn nine racers first; RaceSetup calls this afterwards.
    /// </summary>
    public void RaceStart()
    {
        // +1 for player
        var totalRacerCount = 10;
        racersPos = new GameObject[totalRacerCount];

        for (int i = 0; i < totalRacerCount; i++)
        {
            if (i == 0)
            {
                racersPos[i] = Player;
            }
            else
            {
                racersPos[i] = RacersManager.Instance.SpawnedRacer[i-1];
            }
        }
        
    }

    private void Update()
    {
        if (GameController.Instance._playing == true)
        {
            Array.Sort(racersPos, ZPositionComparison);

            findPlayer();
        }
    }

    private void findPlayer()
    {
        racersPos[0].GetComponent<CrownManager>().TurnCrownOn();
        for (int i = 0; i < racersPos.Length; i++)
        {
            if (i > 0)
            {
                racersPos[i].GetComponent<CrownManager>().TurnCrownOff();
            }
            // The player is found by object name, so that object must be named exactly Player.
            if (racersPos[i].name == "Player")
                PlayerPos = i+1;
        }
    }
    /// <summary>
    /// Sorts descending by z, so the racer farthest along +z comes first; null sorts before any
    /// object.
    /// </summary>
    private int ZPositionComparison(GameObject a, GameObject b)
    {
        
        if (a == null)
        {
            return (b == null) ? 0 : -1;
        }
        
        if (b == null)
        {
            return 1;
        }
        
        float zA = a.transform.position.z;
        float zB = b.transform.position.z;

        return zB.CompareTo(zA);
    }
}
