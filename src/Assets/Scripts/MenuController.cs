/*
 * Base class for menu screens that pop their listed buttons and labels in from zero scale when
 * enabled and shrink them out before deactivating. Awake records each transform's designed scale
 * as the pop-in target.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

public abstract class MenuController : MonoBehaviour
{
	[SerializeField] protected Transform[] _buttonsAndLabels;

	protected Dictionary<Transform, Vector3> _uiMaxScales;

	// Use this for initialization
	protected virtual void Awake()
	{
		_uiMaxScales = new Dictionary<Transform, Vector3>();

		// Entries must be distinct, because Dictionary.Add throws on a duplicate transform.
		foreach (Transform t in _buttonsAndLabels)
		{
			_uiMaxScales.Add(t, t.localScale);
			t.localScale = Vector3.zero;
		}
	}

	protected virtual void OnEnable()
	{
		PopInUI();
	}

	protected Sequence PopInUI(float delay = 0)
	{
		Sequence s = DOTween.Sequence();

		bool firstTween = false;

		// With a delay, the first tween is appended after the interval and the rest join it, so
		// all start together; for example, a delay of 0.5 runs every tween from 0.5 to 0.7 s. With
		// no delay, all tweens join at time zero.
		if (delay > 0)
		{
			s.AppendInterval(delay);
			firstTween = true;
		}

		foreach (Transform t in _buttonsAndLabels)
		{
			if (firstTween)
			{
				s.Append(t.DOScale(_uiMaxScales[t], 0.2f).SetEase(Ease.OutBack));
				firstTween = false;
			}
			else
				s.Join(t.DOScale(_uiMaxScales[t], 0.2f).SetEase(Ease.OutBack));
		}

		return s;
	}

	protected Sequence PopOutUI(float delay = 0)
	{
		Sequence s = DOTween.Sequence();

		bool firstTween = false;

		if (delay > 0)
		{
			s.AppendInterval(delay);
			firstTween = true;
		}

		foreach (Transform t in _buttonsAndLabels)
		{
			if (firstTween)
			{
				s.Append(t.DOScale(Vector3.zero, 0.2f));
				firstTween = false;
			}
			else
				s.Join(t.DOScale(Vector3.zero, 0.2f));
		}

		return s;
	}

	public void Disable(Action callback = null)
	{
		Sequence s = PopOutUI();

		s.OnComplete(() =>
		{
			if (callback != null)
				callback();

			// Deactivation runs after the callback, once the pop-out has finished.
			this.gameObject.SetActive(false);
		});
	}
}
