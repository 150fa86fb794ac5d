/*
 * Bobs the object's local Y up by _jumpHeight and back down in an endless loop that starts in
 * Awake, with each direction taking half of _jumpDuration.
 */
using UnityEngine;
using DG.Tweening;

public class GUIJump : MonoBehaviour
{
    [SerializeField] private float _jumpHeight = 30f;
    [SerializeField] private float _jumpDuration = 0.5f;

    private void Awake()
    {
        // Both targets are absolute positions based on the Awake position, so the loop does not
        // drift.
        Vector3 originalPosition = transform.localPosition;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(originalPosition.y + _jumpHeight, _jumpDuration / 2f));
        sequence.Append(transform.DOLocalMoveY(originalPosition.y, _jumpDuration / 2f));
        sequence.SetLoops(-1);
    }
}
