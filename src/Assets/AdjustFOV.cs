using UnityEngine;

/// <summary>
/// Recomputes the main camera's vertical FOV in Awake so the reference screen's horizontal FOV is
/// kept on any aspect ratio.
/// </summary>
public class AdjustFOV : MonoBehaviour
{

    [SerializeField] private int _referenceScreenHeight = 2208;   // iPhone 6+
    [SerializeField] private int _referenceScreenWidth = 1242;    // iPhone 6+
    [SerializeField] private float _referenceScreenFOV = 39f;  // iPhone 6+

    void Awake()
    {
        // Current
        float cameraRatio = (float)Screen.width / Screen.height;
        float referenceRatio = (float)_referenceScreenWidth / _referenceScreenHeight;

        // Exact float comparison, so any difference recomputes. Example: 39° at 1242/2208 (0.5625)
        // gives about 22.5° horizontal; at ratio 0.75 that becomes about 29.7° vertical.
        if (cameraRatio != referenceRatio)
        {
            // FOV initial, to radians
            float initialFOVRad = _referenceScreenFOV * Mathf.Deg2Rad;

            // Calculate the horizontal FOV for the reference aspect ratio
            float referenceHFOVRad = 2 * Mathf.Atan(Mathf.Tan(initialFOVRad / 2) * referenceRatio);

            // Calculate the vertical FOV that keeps that horizontal FOV on the current aspect ratio
            initialFOVRad = 2 * Mathf.Atan(Mathf.Tan(referenceHFOVRad / 2) / cameraRatio);
            // Only Camera.main is changed; other cameras keep their FOV.
            Camera.main.fieldOfView = initialFOVRad * Mathf.Rad2Deg;
        }
    }
}
