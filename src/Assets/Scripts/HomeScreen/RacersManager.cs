/*
 * Clears the previous race's racers, then spawns nine opponents from randomly chosen prefabs at
 * fixed spawn points under the level transform, and hands them to PositionManager.
 */
using UnityEngine;

public class RacersManager : MonoSingleton<RacersManager>
{
    [SerializeField] public int RacerTotal;
    [SerializeField] private GameObject[] RacerPrefab;
    [SerializeField] private GameObject[] SpawnPos;
    [SerializeField] private Transform LevelTransform;
    public GameObject[] SpawnedRacer;

    public void RaceSetup()
    {
        RaceEnd();
        // -1 for player
        var totalRacerCount = 9;
        SpawnedRacer = new GameObject[totalRacerCount];
        var racerIndex = 0;
        var position = 0;

        // position steps through SpawnPos 0 to 8, one per racer, so SpawnPos needs at least nine
        // entries. The wrap back to 1 only matters with more than nine racers.
        while (racerIndex < totalRacerCount)
        {
            var racerPos = SpawnPos[position].transform.position;
            var randRacer = RacerPrefab[Random.Range(0, RacerPrefab.Length)];

            SpawnedRacer[racerIndex] = Instantiate(randRacer, racerPos, Quaternion.identity, LevelTransform);

            racerIndex++;
            if (position < 8)
            {
                position++;
            }
            else
            {
                position = 1;
            }
        }

        PositionManager.Instance.RaceStart();
    }

    /// <summary>
    /// Destroys the racer objects but leaves the array and its length as they are.
    /// </summary>
    public void RaceEnd()
    {
        if (SpawnedRacer.Length > 0)
        {
            foreach (var racerToRemove in SpawnedRacer)
                Destroy(racerToRemove);
        }
    }
}
