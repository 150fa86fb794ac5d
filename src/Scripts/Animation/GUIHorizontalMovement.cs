/*
 * Moves a UI Image back and forth along its anchored X between two bounds, with sinusoidal easing.
 * Awake sets the bounds from the start position and starting direction. Update eases from where
 * the current leg began toward the current bound over _duration. Once the timer passes _duration,
 * one frame flips direction and starts the next leg from wherever the image actually stopped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GUIHorizontalMovement : MonoBehaviour
{
    [SerializeField] private float _duration;
    [SerializeField] private float _distance;
    [SerializeField] private Direction _startingDirection;
    private float _maxX;
    private float _minX;
    private float _currentTime;
    private bool _movingLeft;
    private Vector3 _originalPosition;
    private Vector3 _travelingPosition;
    private float _destinationX;
    private float _spriteWidth;
    private Image _image;

    public enum Direction
    {
        Left,
        Right
    }

    private void Awake()
    {
        _image = GetComponent<Image>();
        _spriteWidth = _image.sprite.bounds.size.x * _image.rectTransform.localScale.x;
        // The start position becomes the bound on the side opposite the first move. At x=100 with
        // distance 50, Left gives a range of 50..100 and Right gives 100..150.
        _minX = _image.rectTransform.anchoredPosition.x - (_startingDirection == Direction.Left ? _distance : 0f);
        _maxX = _minX + _distance;
        _movingLeft = _startingDirection == Direction.Left ? true : false;
        _originalPosition = _image.rectTransform.anchoredPosition;
        _travelingPosition = _originalPosition;
        _destinationX = CalculateDestinationX();
    }

    private void OnEnable()
    {
        // A zero vector counts as not yet recorded, so an image whose start is exactly the origin
        // is never reset here. Only the position is restored; the timer, the direction and the leg
        // start carry over.
        if (_originalPosition != default(Vector3)) {
            _image.rectTransform.anchoredPosition = _originalPosition;
        }
    }

    private void Update()
    {
        if (_currentTime <= _duration)
        {
            _currentTime += Time.deltaTime;
            Vector3 newPosition = _image.rectTransform.anchoredPosition;
            // Interpolates from the leg's starting X, not from the current X, so the easing shapes
            // the whole leg.
            newPosition.x = Mathf.Lerp(_travelingPosition.x, _destinationX, Easing.Sinusoidal.InOut(_currentTime / _duration));
            _image.rectTransform.anchoredPosition = newPosition;
        }
        else
        {
            // This frame does not move the image; the new leg starts on the next frame.
            _currentTime = 0f;
            _movingLeft = !_movingLeft;
            _travelingPosition = _image.rectTransform.anchoredPosition;
            _destinationX = CalculateDestinationX();
        }
    }

    private float CalculateDestinationX()
    {
        float destinationX = _maxX;
        if (_movingLeft) {
            destinationX = _minX;
        }
        return destinationX;
    }
}
