/*
 * Plays a reward burst of pooled currency UI objects. Each object flies from a start rect to a
 * random point on screen and then to a target rect, with sounds along the way, and is then reset
 * and hidden for reuse. ProcessPoints computes the start and end points from the two
 * RectTransforms, and the StartPoint and FinalPoint setters recompute them. Initialize builds the
 * pool, automatically in Awake when _autoPool is set, and it must run before Animate reads _pool.
 */
using DG.Tweening;
using UnityEngine;

public class CurrencySpreadEffect : MonoBehaviour
{
	[SerializeField] private RectTransform _startRectTransform;
	[SerializeField] private RectTransform _endRectTransform;

	// If true, the currency always stays in the same z position 'fixedZPosition'
	[SerializeField] private bool _fixedZ;
	[SerializeField] private float _fixedZPosition = -400f;
	[SerializeField] private bool _autoPool = true;

	[SerializeField] private GameObject _currency;
	[SerializeField] private int _min;
	[SerializeField] private int _max;

	[Tooltip("Leave empty for main camera.")]
	[SerializeField] private Camera _camera;
	[SerializeField] private bool _shouldRotate;

    [Header("SFX")]
    [SerializeField] private AudioClip _currencyPopSFX;
    [SerializeField] private AudioClip _currencyHitLabelSFX;
    [SerializeField] private AudioSource _audioSource;

	private Vector3 _startPoint;
	private Vector3 _endPoint;

	private GameObject[] _pool;

	public RectTransform StartPoint { set { _startRectTransform = value; ProcessPoints(); } }
	public RectTransform FinalPoint { set { _endRectTransform = value; ProcessPoints(); } }

	private void Awake()
	{
		if (_camera == null)
		{
			_camera = Camera.main;
		}

		if (_autoPool)
		{
			Initialize();
		}

		ProcessPoints();
	}

	private void ProcessPoints()
	{
		// The start point is the anchored position minus the rect's center, so it lands on the
		// rect's visual center. For example, anchored (100,50) with center (10,0) gives (90,50).
		// The end point is the raw anchored position.
		_startPoint = _startRectTransform.anchoredPosition - _startRectTransform.rect.center;
		_endPoint = _endRectTransform.anchoredPosition;

		if (_fixedZ)
		{
			_startPoint.z = _fixedZPosition;
			_endPoint.z = _fixedZPosition;
		}
	}

	private void ResetDiamond(GameObject currency)
	{
		currency.transform.rotation = Quaternion.identity;
		// Moves the object back to the start point and deactivates it so the next Animate can
		// reuse it.
		currency.GetComponent<RectTransform>().anchoredPosition = _startPoint;
		if (_shouldRotate)
			Destroy(currency.GetComponent<RandomRotate>());
		currency.SetActive(false);
	}

	private Vector3 RandomScreenPoint()
	{
		// A random pixel inside the camera's viewport, with a depth between the near and far clip
		// planes.
		float x = Random.Range(0f, _camera.pixelWidth);
		float y = Random.Range(0f, _camera.pixelHeight);
		float z = Random.Range(_camera.nearClipPlane, _camera.farClipPlane);

		return new Vector3(x, y, z);
	}

	public void Initialize()
	{
		if (_pool == null)
		{
			// The pool holds _max objects, one for each index Animate can reach. A non-null pool
			// is never rebuilt.
			_pool = new GameObject[_max];
			for (int i = 0; i < _max; i++)
			{
				_pool[i] = Instantiate(_currency, _startPoint, Quaternion.identity);
				_pool[i].GetComponent<RectTransform>().anchoredPosition = _startPoint;
				_pool[i].transform.SetParent(this.transform, false);
				_pool[i].SetActive(false);
			}
		}
	}

	public void Animate(float delay = 0f)
	{
		Sequence s = DOTween.Sequence();
		// Integer Random.Range excludes the upper bound, so the count runs from _min to _max-1
		// (for example, 5 to 9 for min 5 and max 10), which keeps _pool[i] in range.
		int randomAmount = Random.Range(_min, _max);

		// The third argument makes the delayed call ignore Time.timeScale, so the effect still
		// runs while the game is paused.
		DOVirtual.DelayedCall(delay, () =>
		{
			_audioSource.PlayOneShot(_currencyPopSFX);
		}, true);

		for (int i = 0; i < randomAmount; i++)
		{
			GameObject currency = _pool[i];
			DOVirtual.DelayedCall(delay, () =>
			{
                currency.SetActive(true);
            }, true);

			if (_shouldRotate)
				currency.AddComponent<RandomRotate>();
			
			Vector3 randomPoint = RandomScreenPoint();

			Vector2 uiLoc;
            // Converts the random screen point into the local space of the currency's own rect.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(currency.GetComponent<RectTransform>(), randomPoint, _camera, out uiLoc);

            RectTransform randomRT = currency.GetComponent<RectTransform>();

            // First leg: the burst starts at `delay`, takes 0.2 to 0.4 s, and forces z to
            // _fixedZPosition.
            s.Insert(delay, randomRT.DOAnchorPos3D(new Vector3(uiLoc.x, uiLoc.y, _fixedZPosition), Random.Range(0.2f, 0.4f)));

			// _endPoint is treated as a point in the end rect's local space, turned into world
			// space, and then into the currency's local space as it is when Animate runs.
			Vector3 endPointLocal = randomRT.transform.InverseTransformPoint(_endRectTransform.transform.TransformPoint(_endPoint));

			// The second leg starts 0.5 s after `delay`, after the first leg's longest 0.4 s. When
			// it completes, the hit sound plays about one time in four and the object is reset
			// into the pool.
			s.Insert(delay + 0.5f, randomRT.DOAnchorPos3D(endPointLocal, Random.Range(0.2f, 0.5f)).OnComplete(() =>
			{
                if (Random.Range(0f, 1f) <= 0.25f)
                {
                    _audioSource.PlayOneShot(_currencyHitLabelSFX);
                }

				ResetDiamond(currency);
			}));
		}
	}

}
