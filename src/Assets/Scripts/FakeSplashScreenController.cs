/*
 * A timed splash overlay that raises static OnOpen and OnClose events whenever it is enabled or
 * disabled. It turns itself off once _secondsToDisable seconds have built up, and clears the
 * splash-interstitial flag.
 */
using UnityEngine;

public class FakeSplashScreenController : MonoBehaviour {

    [SerializeField] private GameObject _iPhoneXSplashScreen;
    [SerializeField] private GameObject _notiPhoneXSplashScreen;

    float _secondsCounter;
    [SerializeField] private float _secondsToDisable = 10f;

    public delegate void FakeSplashScreenEvent();
    public static event FakeSplashScreenEvent OnOpen;
    public static event FakeSplashScreenEvent OnClose;

    void Awake() {
        
    }

    private void OnEnable() {
        if (OnOpen != null) {
            OnOpen();
        }
    }

    private void OnDisable() {
        if (OnClose != null) {
            OnClose();
        }
    }

    void Update() {
        _secondsCounter += Time.deltaTime;

        // The counter is not reset on enable, so a reopened splash closes after whatever time
        // remains.
        if (_secondsCounter >= _secondsToDisable) {
            IronSourceController.Instance.ShouldDisplaySplashInterstitial = false;
            gameObject.SetActive(false);
        }
    }
}
