/*
 * Spins its object at constant speeds about its own local X, Y and Z axes. Each speed is drawn
 * once at start, and every frame turns the object by that speed times the frame time, so the rate
 * holds whatever the frame rate.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour
{
    private float xAnglesPerSeconds;
    private float yAnglesPerSeconds;
    private float zAnglesPerSeconds;

    private void Start()
    {
        // The values are in degrees per second, with X allowed up to twice the range of Y and Z.
        xAnglesPerSeconds = Random.Range(0f, 120f);
        yAnglesPerSeconds = Random.Range(0f, 60f);
        zAnglesPerSeconds = Random.Range(0f, 60f);
    }

    private void Update()
    {
        transform.Rotate(Vector3.right, xAnglesPerSeconds * Time.deltaTime, Space.Self);
        transform.Rotate(Vector3.up, yAnglesPerSeconds * Time.deltaTime, Space.Self);
        transform.Rotate(Vector3.forward, zAnglesPerSeconds * Time.deltaTime, Space.Self);
    }
}
