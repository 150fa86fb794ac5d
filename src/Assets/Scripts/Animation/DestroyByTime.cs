/*
 * Destroys its own game object a fixed number of seconds after it starts.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    [SerializeField] private float _timeToDestroy = 3f;

    private void Start()
    {
        Destroy(gameObject, _timeToDestroy);
    }
}
