/*
 * When this trigger enters a collider tagged Ground during play, it sets Perfect on the
 * PlayerController of its parent object.
 */
using UnityEngine;

public class PerfectCheck : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ground")
        {
            perfect();
        }
    }

    public void perfect()
    {
        if (GameController.Instance._playing == true)
        {
            PlayerController player = transform.parent.GetComponent<PlayerController>();
            player.Perfect = true;
        }
    }
}
