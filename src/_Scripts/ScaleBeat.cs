/*
 * Punches the object's scale and then waits, repeating enough times to cover about five seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleBeat : MonoBehaviour
{
    [SerializeField] private float _scalePct = 0.1f;
    [SerializeField] private float _duration = 0.5f;
    [SerializeField] private float _interval = 1f;

    public void Animate ()
    {
        var sequence = DOTween.Sequence ();
        sequence.Append (transform.DOPunchScale (Vector3.one * _scalePct, _duration));
        sequence.AppendInterval (_interval);
        // With duration 0.5 and interval 1, 5 / 1.5 truncates to 3, and adding 1 gives 4 loops
        // lasting six seconds.
        sequence.SetLoops ((int) (5f / (_interval + _duration)) + 1);
    }
}
