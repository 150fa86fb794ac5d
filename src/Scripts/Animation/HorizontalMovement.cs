/*
 * Moves a sprite object back and forth along local X between two bounds, with sinusoidal easing.
 * Start sets the bounds from the start position and starting direction. Update eases from where
 * the current leg began toward the current bound over _duration. Once the timer passes _duration,
 * one frame flips direction and starts the next leg from the actual position.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class HorizontalMovement : MonoBehaviour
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

    public enum Direction
    {
        Left,
        Right
    }

    private void Start()
    {
        _spriteWidth = GetComponent<SpriteRenderer>().bounds.size.x * transform.localScale.x;
        // The start position becomes the bound opposite the first move. At x=2 with distance 3,
        // Left gives a range of -1..2 and Right gives 2..5.
        _minX = transform.localPosition.x - (_startingDirection == Direction.Left ? _distance : 0f);
        _maxX = _minX + _distance;
        _movingLeft = _startingDirection == Direction.Left ? true : false;
        _originalPosition = transform.localPosition;
        _travelingPosition = _originalPosition;
        _destinationX = CalculateDestinationX();
    }

    private void OnEnable()
    {
        // Start runs after the first OnEnable, so this check skips the first enable and later
        // enables return to the start position. The timer and direction are kept.
        if (_originalPosition != default(Vector3)) {
            transform.localPosition = _originalPosition;
        }
    }

    private void Update()
    {
        if (_currentTime <= _duration)
        {
            _currentTime += Time.deltaTime;
            Vector3 newPosition = transform.localPosition;
            // Interpolates from the leg's starting X, so the easing covers the whole leg.
            newPosition.x = Mathf.Lerp(_travelingPosition.x, _destinationX, Easing.Sinusoidal.InOut(_currentTime / _duration));
            transform.localPosition = newPosition;
        }
        else
        {
            // This frame does not move the object; the next leg starts from wherever it stopped.
            _currentTime = 0f;
            _movingLeft = !_movingLeft;
            _travelingPosition = transform.localPosition;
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
