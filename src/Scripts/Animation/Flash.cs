/*
 * Flashes a UI Image to a set colour and back a set number of times. It can also repeat forever
 * with a pause between rounds, and it can start by itself from Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Flash : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private float _duration = 0.15f;
    [SerializeField] private int _flashNumbers = 1;
    [SerializeField] private bool _autoFlash = false;
    [SerializeField] private bool _loop = false;
    [SerializeField] private float _interval = 1f;
    private Color _originalColor;

    public GameObject FlashImage { get { return _image.gameObject; } }

    private void Awake()
    {
        // Captured before any flash, so every flash returns to the colour the image had at Awake.
        _originalColor = _image.color;
        if (_autoFlash) {
            Animate();
        }
    }

    public void Animate()
    {
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < _flashNumbers; i++)
        {
            // Each flash spends half the duration going to the flash colour and half coming back.
            // Two flashes of 0.15 s therefore take 0.3 s.
            sequence.Append(_image.DOColor(_color, _duration / 2f));
            sequence.Append(_image.DOColor(_originalColor, _duration / 2f));
        }
        if (_loop) {
            sequence.AppendInterval(_interval);
            // -1 loops forever, and the trailing interval is part of each loop.
            sequence.SetLoops(-1);
        }
    }
}
