/*
 * Places a cloud at a random size, position and roll each time it is enabled, then drifts it along
 * its own forward axis at 5 units per second.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {

    float x, z;

    private void OnEnable()
    {
        int rot = Random.Range(0, 360);
        int scale = Random.Range(100, 400);
        transform.localScale = new Vector3(scale, scale, scale);
        transform.localPosition = new Vector3(Random.Range(-50, 50), Random.Range(50, 100), Random.Range(-50, 50));
        transform.localRotation = Quaternion.AngleAxis(rot, Vector3.forward);
    }

    // Update is called once per frame
    void Update () {
        transform.Translate(Vector3.forward * Time.deltaTime * 5);
    }
}
