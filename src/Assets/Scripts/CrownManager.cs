/*
 * Shows or hides a crown object and, while it is shown, spins it 100 degrees per second about its
 * local forward axis.
 */
using UnityEngine;

public class CrownManager : MonoBehaviour {

    [SerializeField]
    GameObject crown;
    bool crownOn;

    public void TurnCrownOn()
    {
        crown.SetActive(true);
        crownOn = true;

    }

    public void TurnCrownOff()
    {
        crown.SetActive(false);
        crownOn = false;

    }

    // Update is called once per frame
    void Update () {
        if (crownOn)
        {
            crown.transform.Rotate(Vector3.forward, 100 * Time.deltaTime);
        }
    }
}
