/*
 * Spins its object about a world axis every frame while Rotate is true, by RotationSpeed degrees
 * per frame. Setting the axis or reverse property rebuilds the cached rotation vector, and Start
 * builds it once.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public enum Axis
    {
        x,
        y,
        z
    }

    public bool Rotate;

    /// <summary>
    /// The default of z matches the initial Vector3.forward below, so the vector is consistent even
    /// before Start runs.
    /// </summary>
    private Axis _selectedAxis = Axis.z;
    private bool _reverseRotation;
    public float RotationSpeed = 2f;
    private Vector3 _rotationVector = Vector3.forward;

    public Axis SelectedAxis
    {
        get { return _selectedAxis; }
        set
        {
            _selectedAxis = value;
            UpdateRotationAxis();
        }
    }

    public bool ReverseRotation
    {
        get { return _reverseRotation; }
        set
        {
            _reverseRotation = value;
            UpdateRotationAxis();
        }
    }

    private void Start()
    {
        UpdateRotationAxis();
    }

    private void Update()
    {
        if (Rotate)
        {
            // The step is per frame and not scaled by time, so speed 2 at 60 fps gives 120 degrees
            // per second.
            transform.Rotate((_rotationVector * RotationSpeed), Space.World);
        }
    }

    private void UpdateRotationAxis()
    {
        switch (SelectedAxis)
        {
            case Axis.x:
                _rotationVector = Vector3.right;
                break;
            case Axis.y:
                _rotationVector = Vector3.up;
                break;
            case Axis.z:
                _rotationVector = Vector3.forward;
                break;
        }

        // Reversing negates the chosen axis, so y reversed becomes (0, -1, 0).
        if (ReverseRotation)
        {
            _rotationVector *= -1;
        }
    }
}
