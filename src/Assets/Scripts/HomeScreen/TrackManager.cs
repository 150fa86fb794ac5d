using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps seg_num (8) track segments alive. Each new segment is chained onto the exit of the last,
/// and segments far behind the camera are deleted.
/// </summary>
public class TrackManager : MonoSingleton<TrackManager>
{
    [SerializeField] private GameObject[] Level1_Segs;
    [SerializeField] private GameObject[] Level2_Segs;
    [SerializeField] private GameObject[] Level3_Segs;
    [SerializeField] private GameObject[] Curr_segs;
    [SerializeField] private int levelChoice;
    [SerializeField] private int SegOverallCount;

    private int EndPos;
    List<GameObject> currentSegments = new List<GameObject>();
    public bool canSpawn;
    int seg_num = 8;

    public void New()
    {
        SegOverallCount = 0;
        canSpawn = true;
        //Destroys every segement in an array
        for (int i = 0; i < currentSegments.Count; i++)
        {
            Destroy(currentSegments[i]);
        }

        //Removes all indexis from the currSementList
        currentSegments.Clear();
        
        // Each segment array uses index 0 for the start, 1 for the piece placed at the level
        // length, 2 for pieces after it, and 3 onward for random fillers. Every array needs at
        // least four entries.
        if (levelChoice == 0)
        {
            Curr_segs = Level1_Segs;
        }

        if (levelChoice == 1)
        {
            Curr_segs = Level2_Segs;
        }

        if (levelChoice == 2)
        {
            Curr_segs = Level3_Segs;
        }

        // Levels rotate 0, 1, 2, 0 across calls to New.
        levelChoice++;
        if (levelChoice > 2)
        {
            levelChoice = 0;
        }

        // EndPos is counted in segments, not distance.
        EndPos = LevelController.Instance.LevelLength;
        //Spawns segments until the spawned segment count is fulfiled
        Spawn(true);
    }
    
    void Spawn(bool first = false)
    {
        //Until the segementcount is at config variable, spawn segments
        for (int i = currentSegments.Count; i < seg_num; i++)
        {
            // Checks if a segment was spawned previously, spawns it
            if (currentSegments.Count == 0)
            {
                if (first == true)
                {
                    // The start segment sits at z -5 rather than at the origin.
                    GameObject spawnedSeg = Instantiate(Curr_segs[0], new Vector3(0, 0, -5f), Quaternion.identity);
                    spawnedSeg.transform.SetParent(transform);
                    currentSegments.Add(spawnedSeg);
                    SegOverallCount++;
                }
                else
                {
                    SpawnNormalSeg();
                }
            }
            else
            {
                SpawnNormalSeg(true);
            }
        }
    }

    // Method to spawn next segment to the in the front (if bool is true)
    void SpawnNormalSeg(bool posAtEnd = false)
    {
        GameObject spawnedSeg;
        if (posAtEnd == true)
        {
            //gets the last segements child,which is an child gameobject that corrosponds to the exit of current segemnt
            Transform segEnd = currentSegments[currentSegments.Count - 1].transform.GetChild(0);
            //Get the exit of the last segement(line of code above) and transforms the local positions to a world space position in the game
            Vector3 posToSpawnNextSeg = currentSegments[currentSegments.Count - 1].transform.TransformPoint(segEnd.localPosition);
            // These checks use the count before this spawn, and only one of them matches. With
            // EndPos 20, counts 1 to 19 get fillers, count 20 gets index 1, and later counts get
            // index 2.
            if (SegOverallCount < EndPos)
            {
                // The int Random.Range excludes its upper bound, so fillers come from indices 3 to
                // Length-1.
                spawnedSeg = Instantiate(Curr_segs[Random.Range(3, Curr_segs.Length)], posToSpawnNextSeg, Quaternion.identity);
                spawnedSeg.transform.SetParent(transform);
                currentSegments.Add(spawnedSeg);
            }
            if (SegOverallCount == EndPos)
            {
                spawnedSeg = Instantiate(Curr_segs[1], posToSpawnNextSeg, Quaternion.identity);
                spawnedSeg.transform.SetParent(transform);
                currentSegments.Add(spawnedSeg);
            }
            if (SegOverallCount > EndPos)
            {
                spawnedSeg = Instantiate(Curr_segs[2], posToSpawnNextSeg, Quaternion.identity);
                spawnedSeg.transform.SetParent(transform);
                currentSegments.Add(spawnedSeg);
            }
        }
        else
        {
            // With no previous segment to attach to, the segment is placed at the origin.
            spawnedSeg = Instantiate(Curr_segs[Random.Range(3, Curr_segs.Length)], Vector3.zero, Quaternion.identity);
            spawnedSeg.transform.SetParent(transform);
            currentSegments.Add(spawnedSeg);
        }
        SegOverallCount++;
    }
    private void Update()
    {
        if (canSpawn == true)
        {
            // Walking backwards keeps RemoveAt from skipping the next entry.
            for (int i = currentSegments.Count - 1; i >= 0; i--)
            {
                Transform segEnd = currentSegments[i].transform.GetChild(0);
                // A segment is removed once its exit lies more than 100 units behind the camera on
                // z.
                if (currentSegments[i].transform.TransformPoint(segEnd.localPosition).z <
                    Camera.main.transform.position.z - 100f)
                {
                    GameObject segToDelete = currentSegments[i];
                    currentSegments.RemoveAt(i);
                    Destroy(segToDelete);
                }
            }

            // Deleted segments are replaced up to seg_num in the same frame.
            if (currentSegments.Count < seg_num)
            {
                Spawn();
            }
        }
    }
}
