/*
 * Sweeps a shine image horizontally across this UI element with DOTween, optionally repeating
 * after a pause and firing a flash when a sweep ends. Start measures both widths to get the travel
 * distance, ResetShinePosition parks the shine just outside the starting edge, and AnimateShine
 * tweens its anchored X across. When CanLoop is false, nothing moves.
 */
using DG.Tweening;
using UnityEngine;

public class ShineAcross : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private RectTransform _shineTransform;
    [SerializeField] private float _duration = 0.5f;
    public Direction _direction = Direction.LeftToRight;
    [SerializeField] private float _interval = 0.2f;
    public bool _loop;
    [SerializeField] private Flash _flasher;

    private RectTransform _transform;

    private float  _destination;
    private float  _shineWidth;
    private float  _imageWidth;
    public GameObject ShineImage => _shineTransform.gameObject;
    public GameObject FlashImage => _flasher.FlashImage;

    public bool CanLoop = true;

    private void Start()
    {
        _transform = GetComponent<RectTransform>();
        if (_canvas == null) _canvas = GetComponentInParent<Canvas>();

        _imageWidth = _transform.rect.width;
        _shineWidth = _shineTransform.rect.width;
        // The travel covers the image plus the shine, so the shine ends fully past the far edge.
        // For example, an image 200 wide and a shine 50 wide give 250.
        _destination = _imageWidth + _shineWidth;

        // Right-to-left anchors on the right edge, so the shine travels the same distance in
        // negative X.
        if (_direction == Direction.RightToLeft) _destination *= -1f;

        if (CanLoop)
        {
            ResetShinePosition();
            AnimateShine();
        }
    }

    private void AnimateShine()
    {

        if (CanLoop)
        {
            var sequence = DOTween.Sequence();
            // When the sweep completes, the shine goes back to its start and the optional flash
            // plays.
            sequence.Append(_shineTransform.DOAnchorPosX(_destination, _duration).OnComplete(() =>
            {
                ResetShinePosition();
                if (_flasher != null)
                    _flasher.Animate();
            }));

            if (_loop)
            {
                sequence.AppendInterval(_interval);
                // -1 repeats the sweep and the interval indefinitely.
                sequence.SetLoops(-1);
            }
        }
    }

    private void ResetShinePosition()
    {
        // The shine is parented under this element so that its anchors refer to this rect.
        _shineTransform.SetParent(_transform, false);
        _shineTransform.anchoredPosition = Vector3.zero;

        Vector2 newMax;
        Vector2 newMin;
        Vector2 newPivot;

        if (_direction == Direction.LeftToRight)
        {
            // The anchor sits at the left middle and the pivot on the shine's right side, so at X
            // 0 the shine lies just outside the left edge. After 250 of travel, its left edge ends
            // at 200.
            newMax = new Vector2(0f, 0.5f);
            newMin = new Vector2(0f, 0.5f);
            newPivot = new Vector2(1f, 0.5f);
        }
        else
        {
            newMax = new Vector2(1f, 0.5f);
            newMin = new Vector2(1f, 0.5f);
            newPivot = new Vector2(0f, 0.5f);
        }

        _shineTransform.anchorMax = newMax;
        _shineTransform.anchorMin = newMin;
        _shineTransform.pivot = newPivot;
    }

    public enum Direction
    {
        LeftToRight = 1,
        RightToLeft = 2,
    }
}
