/*
 * Fades a button's image in or out with DOTween and keeps the Button component disabled while the
 * image is invisible. Awake caches the image's starting color, which is the fade-in target and,
 * with alpha set to zero, the fade-out target. OnEnable hides a fade-in button and can schedule
 * Fade after a delay. Fade can also be called directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ButtonFader : MonoBehaviour
{

	private enum FadeType
	{
		FadeIn,
		FadeOut
	}

	[SerializeField] private FadeType _fadeType;
	[SerializeField] private float _fadeDuration = 0.3f;

	[Header("Auto Fading")]
	[SerializeField] private bool _autoFade;
	[SerializeField] private float _autoFadeStartTime;

	private Image _image;
	/// <summary>
	/// Captured once in Awake, so color changes made after Awake are not used as the fade target.
	/// </summary>
	private Color _imageOriginalColor;
	private Button _button;

	private void Awake()
	{
		_image = GetComponent<Image>();
		_imageOriginalColor = _image.color;
		_button = GetComponent<Button>();
	}

	private void OnEnable()
	{
		if (_fadeType == FadeType.FadeIn)
		{
			// The button stays disabled until the fade-in tween completes, so clicks cannot land
			// on the transparent button.
			_button.enabled = false;
			Color newColor = _imageOriginalColor;
			newColor.a = 0f;
			_image.color = newColor;
		}

		if (_autoFade)
		{
			// Invoke looks the method up by its string name, so renaming Fade would stop auto
			// fading without a compile error.
			Invoke("Fade", _autoFadeStartTime);
		}
	}

	public void Fade()
	{
		if (_fadeType == FadeType.FadeIn)
		{
			_image.DOColor(_imageOriginalColor, _fadeDuration).OnComplete(() =>
			{
				_button.enabled = true;
			});
		}
		else
		{
			Color newColor = _imageOriginalColor;
			newColor.a = 0f;

			_image.DOColor(newColor, _fadeDuration).OnComplete(() =>
			{
				_button.enabled = false;
			});
		}
	}
}
