/*
 * Rocks the object about local z: StartWiggle restarts the clock, Update sets sin(time × speed) ×
 * angle degrees, and StopWiggle resets the rotation.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour
{
    [SerializeField] private float _angle = 10f;
    [SerializeField] private float _speed = 10f;

    private bool _wiggling;
    private float _time;

    public void StartWiggle()
    {
        _wiggling = true;
        _time = 0f;
    }

    public void StopWiggle()
    {
        _wiggling = false;
        transform.localRotation = Quaternion.identity;
    }

    private void Update()
    {
        if (_wiggling)
        {
            _time += Time.deltaTime;
            transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(_time * _speed) * _angle);
        }
    }
}
