/*
 * Snaps a horizontal scroll panel to the item nearest a center marker, zooming that item to full
 * size and shrinking the rest. Each frame, Update finds the nearest item by world x and passes its
 * index to the scaling pass. It then eases the panel's anchored x toward that item's slot. Awake
 * reads the spacing once from the first two items, so the code needs at least two evenly spaced
 * items.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScrollSnapZoom : MonoBehaviour
{
    [SerializeField] private RectTransform _scrollPanelTransform;
    [SerializeField] private RectTransform[] _items;
    [SerializeField] private RectTransform _center;
    [SerializeField] private ScrollRect _scrollPanel;
    /// <summary>
    /// This is the horizontal gap between neighbouring items in anchored units, and target panel
    /// positions are multiples of it.
    /// </summary>
    private float _itemDistance;
    [SerializeField] private float _scaledDownPercentage = 0.7f;
    [SerializeField] private float _scaleSpeed = 0.1f;

    /// <summary>
    /// The setter copies the array so later edits to the caller's array don't change the items, but
    /// it doesn't recompute the spacing.
    /// </summary>
    public RectTransform[] Items { set { _items = new RectTransform[value.Length]; System.Array.Copy (value, _items, value.Length); } }

    private void Awake ()
    {
        _itemDistance = Mathf.Abs (_items[1].anchoredPosition.x - _items[0].anchoredPosition.x);
    }

    private void Update ()
    {
        // In this linear scan, ties keep the lower index, because only a strictly smaller distance
        // replaces the current best.
        float nearestDist = Mathf.Abs (_center.position.x - _items[0].transform.position.x);
        int nearestItemIndex = 0;

        for (int i = 1; i < _items.Length; i++)
        {
            float dist = Mathf.Abs (_center.position.x - _items[i].transform.position.x);

            if (nearestDist > dist)
            {
                nearestDist = dist;
                nearestItemIndex = i;
            }
        }

        ScaleUpAndScaleDown (nearestItemIndex);
        // The target is the index times minus the gap, so index 2 with spacing 300 targets an
        // anchored x of -600.
        LerpToTargetPosition (nearestItemIndex * -_itemDistance);
    }

    private void LerpToTargetPosition (float pos)
    {
        // Mathf.Lerp clamps t to 1, so the panel moves a frame-rate-dependent fraction of the
        // remaining gap, about 8% at 60 fps, and never passes the target.
        float lerpPos = Mathf.Lerp (_scrollPanelTransform.anchoredPosition.x, pos, Time.deltaTime * 5f);
        Vector2 newPos = new Vector2 (lerpPos, _scrollPanelTransform.anchoredPosition.y);
        _scrollPanelTransform.anchoredPosition = newPos;
    }

    private void ScaleUpAndScaleDown (int index)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            if (i == index)
            {
                // The nearest item grows by _scaleSpeed per frame and is clamped at 1, so from 0.7
                // with speed 0.1 it takes about three frames.
                if (_items[i].localScale.x <= 1)
                {
                    _items[i].localScale += Vector3.one * _scaleSpeed;
                    if (_items[i].localScale.x > 1)
                    {
                        _items[i].localScale = Vector3.one;
                    }
                }
            }
            else
            {
                // Every other item shrinks by _scaleSpeed per frame and is clamped at
                // _scaledDownPercentage.
                if (_items[i].localScale.x >= _scaledDownPercentage)
                {
                    _items[i].localScale -= Vector3.one * _scaleSpeed;
                    if (_items[i].localScale.x < _scaledDownPercentage)
                    {
                        _items[i].localScale = Vector3.one * _scaledDownPercentage;
                    }
                }
            }
        }
    }
}
