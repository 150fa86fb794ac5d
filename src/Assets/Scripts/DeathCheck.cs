/*
 * Marks the player as dead and raises the static OnCrash event on entering a Death-tagged trigger;
 * the flag is cleared again whenever PlayerController raises its own OnCrash.
 */
using UnityEngine;

public class DeathCheck : MonoBehaviour {

    public delegate void DeathEvent();
    public static event DeathEvent OnCrash;

    public bool death;

    private void OnEnable()
    {
        PlayerController.OnCrash += deathReset;
    }

    private void OnDisable()
    {
        PlayerController.OnCrash -= deathReset;
    }

    void OnTriggerEnter(Collider col)
    {
        switch (col.tag)
        {
            case "Death":
                death = true;
                
                OnCrash();
                break;
        }
    }

    void deathReset()
    {
        death = false;
    }

}
