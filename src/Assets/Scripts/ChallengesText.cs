/*
 * Shows an unlock popup with a spinning copy of currentSpawn; closeText hides the popup, destroys
 * that copy and clears the unlock text.
 */
using UnityEngine;
using TMPro;

public class ChallengesText  : MonoSingleton<ChallengesText>
{
    public TextMeshProUGUI UnlockText;
    public TextMeshProUGUI taskText;
    public GameObject PopUP;
    public int overallBikes;

    public Transform spawnPos;
    public GameObject currentSpawn;
    public GameObject spawned;

    public void updateText()
    {
        PopUP.SetActive(true);

        spawned = Instantiate(currentSpawn, spawnPos);
        // Layer 5 is Unity's built-in UI layer; the loop covers only direct children, so deeper
        // descendants keep their own layer.
        spawned.layer = 5;
        foreach (Transform child in spawned.transform)
        {
            child.gameObject.layer = 5;
        }
        spawned.transform.localScale *= 42f;
        spawned.transform.localPosition = new Vector3(-2, 10, -100);
        Rotator rot = spawned.AddComponent<Rotator>();
        rot.SelectedAxis = Rotator.Axis.y;
        rot.Rotate = true;

    }

    public void closeText()
    {
        PopUP.SetActive(false);
        Destroy(spawned);
        UnlockText.text = string.Empty;
    }


}
