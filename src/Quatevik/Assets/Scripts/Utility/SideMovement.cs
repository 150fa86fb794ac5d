/*
 * Moves this object back and forth along local X between the floor's edges, taking _duration
 * seconds for each leg and reversing at each end.
 */
using UnityEngine;

public class SideMovement : MonoBehaviour
{
    [field: SerializeField] private Transform _floor;
    [field: SerializeField] private float _duration;
    private float _minX;
    private float _maxX;
    private float _currentTime;
    private float _startingPos;
    private Direction _direction;

    private void Awake()
    {
        var floorScale = _floor.localScale.x / 2;
        
        // The bounds are inset by half this object's X scale, so it stays on the floor. For
        // example, a floor scale of 10 and an object scale of 2 give -4 to 4.
        _minX = -floorScale + transform.localScale.x / 2;
        _maxX = floorScale - transform.localScale.x / 2;
        
        _startingPos = transform.localPosition.x;
        // An object starting left of centre heads right first; otherwise it heads left.
        _direction = _startingPos < 0 ? Direction.Right : Direction.Left;
    }

    private void Update()
    {
        var destination = _direction == Direction.Right ? _maxX : _minX;
        if (_currentTime <= _duration)
        {
            _currentTime += Time.deltaTime;
            var pos = transform.localPosition;
            pos.x = Mathf.Lerp(_startingPos, destination, _currentTime/_duration);
            transform.localPosition = pos;
        }
        else
        {
            // The frame that finishes a leg doesn't move the object. It restarts the timing from
            // the current position, in the opposite direction.
            _currentTime = 0;
            _direction = _direction == Direction.Right ? Direction.Left : Direction.Right;
            _startingPos = transform.localPosition.x;
        }
    }
    private enum Direction
    {
        Left,
        Right
    }
}
