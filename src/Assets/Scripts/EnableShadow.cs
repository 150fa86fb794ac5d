/*
 * Switches the ShadowProjector on only while the object is near the main camera.
 */
using UnityEngine;

public class EnableShadow : MonoBehaviour
{
    ShadowProjector _shadowProjector;
    Transform _cameraTransform;

    [SerializeField]
    float _enableAtCameraUnits = 5f;

    void Awake()
    {
        _shadowProjector = GetComponent<ShadowProjector>();
        _cameraTransform = Camera.main.transform;
        // Starts disabled, so no shadow draws until the first Update decides.
        _shadowProjector.enabled = false;
    }

    void Update()
    {
        // disable shadows if out of view
        if (transform.position.y > Camera.main.transform.position.y + 5)
        {
            _shadowProjector.enabled = false;
        }

        // disable shadows if out of distance
        else if(transform.position.z < Camera.main.transform.position.z - 20 || transform.position.z > Camera.main.transform.position.z + 20)
        {
            _shadowProjector.enabled = false;
        }
        else
        {
            _shadowProjector.enabled = true;
        }
    }
}
