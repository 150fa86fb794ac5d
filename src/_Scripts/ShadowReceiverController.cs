/*
 * Enables the ShadowReceiver only while the main camera is within five units of this object,
 * checking the distance every frame.
 */
using UnityEngine;
[RequireComponent (typeof (ShadowReceiver))]
public class ShadowReceiverController : MonoBehaviour
{
    private ShadowReceiver _shadowReceiver;
    private Transform _cameraTransform;
    private Transform _thisTransform;

    private void Awake ()
    {
        // Camera.main is read only once here, so a later switch of the main camera isn't followed.
        _cameraTransform = Camera.main.transform;
        _thisTransform = transform;
        _shadowReceiver = GetComponent<ShadowReceiver> ();
    }

    private void Update ()
    {
        if (Vector3.Distance (_cameraTransform.position, _thisTransform.position) > 5f)
        {
            _shadowReceiver.enabled = false;
        }
        else
        {
            _shadowReceiver.enabled = true;
        }
    }
}
