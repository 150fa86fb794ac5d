/*
 * Runs two endless tween loops on a RectTransform. One is a scale punch followed by a pause. The
 * other is a wobble that tilts to one side, swings to the other and returns to zero. Awake picks
 * the rotation axis from the inspector enum and starts both loops when _autoStart is set.
 */
using DG.Tweening;
using UnityEngine;
public class ScaleRotateEffect : MonoBehaviour
{
    private enum RotationAxis
    {
        X,
        Y,
        Z
    }
    [SerializeField] private RotationAxis _rotationAxis;
    private Vector3 _rotationVector;

    [Header ("Scaling")]
    [SerializeField] private float _scalePct = 0.1f;
    [SerializeField] private float _scaleDuration = 0.5f;
    [SerializeField] private float _scaleInterval = 1f;

    [Header ("Rotating")]
    [SerializeField] private float _maxRotation = 5;
    [SerializeField] private float _rotationDuration = 0.2f;

    [Space (20)]
    [SerializeField] private bool _autoStart = true;

    private void Awake ()
    {
        // The axis vector must be set before Animate runs, because the rotation tweens read it.
        if (_rotationAxis == RotationAxis.X)
        {
            _rotationVector = new Vector3 (1, 0, 0);
        }
        else if (_rotationAxis == RotationAxis.Y)
        {
            _rotationVector = new Vector3 (0, 1, 0);
        }
        else
        {
            _rotationVector = new Vector3 (0, 0, 1);
        }

        if (_autoStart)
        {
            Animate ();
        }
    }

    public void Animate ()
    {
        RectTransform rectTransform = GetComponent<RectTransform> ();

        var sequence = DOTween.Sequence ();
        sequence.Append (rectTransform.DOPunchScale (Vector3.one * _scalePct, _scaleDuration));
        sequence.AppendInterval (_scaleInterval);
        // A loop count of -1 repeats forever, and each Animate call builds new sequences without
        // stopping earlier ones.
        sequence.SetLoops (-1);

        var rotationSequence = DOTween.Sequence ();
        // The wobble uses half the duration out, the full duration across and half back. With
        // _maxRotation 5 and duration 0.2, it reaches +5 in 0.1 s, -5 in 0.2 s and 0 in 0.1 s.
        // Each 0.4 s cycle ends level.
        rotationSequence.Append (rectTransform.DOLocalRotate (_rotationVector * _maxRotation, _rotationDuration / 2));
        rotationSequence.Append (rectTransform.DOLocalRotate (_rotationVector * -_maxRotation, _rotationDuration));
        rotationSequence.Append (rectTransform.DOLocalRotate (Vector3.zero, _rotationDuration / 2));
        rotationSequence.SetLoops (-1);
    }
}
