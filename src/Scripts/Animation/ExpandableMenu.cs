/*
 * Opens and closes a menu panel with DOTween. Awake empties the panel image's fill and shrinks
 * every child to zero, keeping each child's design scale. Each OnButtonPress flips the open flag
 * and builds a new sequence. Opening fills the panel and then pops the active children in one at a
 * time. Closing shrinks all children at once and then empties the fill. In both cases a full turn
 * of this object runs alongside from the start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExpandableMenu : MonoBehaviour
{
    [SerializeField] private Image _expandableMenu;
    /// <summary>
    /// Maps each child transform to its design scale, which opening restores.
    /// </summary>
    private Dictionary<Transform, Vector3> _buttons;
    private bool _opened;
    [SerializeField] private float _buttonScaleTime = 0.15f;
    [SerializeField] private float _menuExpansionTime = 0.1f;

    public bool Opened { get { return _opened; } }

    private void Awake()
    {
        _opened = false;
        _expandableMenu.fillAmount = 0;
        _buttons = new Dictionary<Transform, Vector3>();

        for (int i = 0; i < _expandableMenu.transform.childCount; i++)
        {
            Transform button = _expandableMenu.transform.GetChild(i).GetComponent<Transform>();
            // Children are read once here, so children added later are not animated.
            _buttons.Add(button, button.localScale);
            button.localScale = Vector3.zero;
        }
    }

    private void Execute()
    {
        Sequence sequence = DOTween.Sequence();
        if (_opened) {
            sequence.Append(_expandableMenu.DOFillAmount(1, _menuExpansionTime));
            foreach (KeyValuePair<Transform, Vector3> button in _buttons)
            {
                // Inactive children are skipped and stay at zero scale.
                if (button.Key.gameObject.activeSelf) {
                    // Append runs each button after the previous one, so they appear one after
                    // another once the fill finishes.
                    sequence.Append(button.Key.DOScale(button.Value, _buttonScaleTime).SetEase(Ease.OutBack));
                }
            }
        } else {
            foreach (KeyValuePair<Transform, Vector3> button in _buttons)
            {
                // Join starts all the shrinks at the same time at the head of the sequence, before
                // the fill shrinks.
                sequence.Join(button.Key.DOScale(Vector3.zero, 0.1f));
            }
            sequence.Append(_expandableMenu.DOFillAmount(0, _menuExpansionTime));
        }

        // Insert at time 0 runs the spin alongside the rest instead of after it.
        sequence.Insert(0, transform.DOLocalRotate(transform.rotation.eulerAngles + new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360));
    }

    public void OnButtonPress()
    {
        _opened = !_opened;
        Execute();
    }
}
