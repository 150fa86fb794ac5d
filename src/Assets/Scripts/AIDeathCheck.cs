/*
 * Entering a Death-tagged trigger calls Dead on the AIBike of this object's parent.
 */
using UnityEngine;

public class AIDeathCheck : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Death")
        {
            dead();
        }
    }

    public void dead()
    {
        AIBike bike = transform.parent.GetComponent<AIBike>();
        bike.Dead();
    }
}
