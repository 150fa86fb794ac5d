/*
 * Fades a TextMeshPro label out while growing its font each time Animate is called with new text.
 * Awake hides the label and records its base font size. Every Animate resets to that size and to
 * _alphaStart before tweening, so repeated calls start from the same look instead of compounding
 * growth.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent (typeof (TextMeshProUGUI))]
public class OutwardTextEffect : MonoBehaviour
{
    [SerializeField] private float _alphaStart;
    [Range (0, 1)]
    [SerializeField] private float _scalePct;
    [SerializeField] private float _animationDuration;
    private TextMeshProUGUI _label;
    private float _originalFontSize;
    private Sequence _sequence;

    private void Awake ()
    {
        _label = GetComponent<TextMeshProUGUI> ();
        var startColor = _label.color;
        startColor.a = 0;
        _label.color = startColor;
        _originalFontSize = _label.fontSize;
    }

    public void Animate (string text)
    {
        _label.text = text;
        // Resetting to the size captured in Awake keeps each call's growth from stacking on the
        // last one's end size.
        _label.fontSize = _originalFontSize;
        var startColor = _label.color;
        startColor.a = _alphaStart;
        _label.color = startColor;
        var endColor = _label.color;
        endColor.a = 0;

        // Killing the running sequence stops an earlier fade and font tween from competing with
        // the new ones on the same label.
        if (_sequence != null) _sequence.Kill ();
        _sequence = DOTween.Sequence ();
        // For example, size 36 with _scalePct 0.5 grows to 54 while the alpha fades to 0.
        float endFontSize = _label.fontSize + (_label.fontSize * _scalePct);
        _sequence.Append (_label.DOColor (endColor, _animationDuration));
        _sequence.Join (DOTween.To (() => _label.fontSize, x => _label.fontSize = x, endFontSize, _animationDuration));
    }

}
