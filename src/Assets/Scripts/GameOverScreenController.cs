/*
 * Game-over panel with a revive countdown, score and high-score display, and revive or restart
 * buttons. OnEnable resets the countdown and shows the revive button only if GameController allows
 * a revive. After 0.5 seconds it starts the heartbeat and instruction animations. _allowRestart
 * links the buttons: ButtonRevive clears it, and the next AddHeartbeat call sets it back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GameOverScreenController : MenuController {
    [SerializeField] private int _reviveSeconds;
    [SerializeField] private UnityEngine.UI.Text _scoreLabel;
    [SerializeField] private UnityEngine.UI.Text _highscoreLabel;
    [SerializeField] private UnityEngine.UI.Text _reviveCounterLabel;
    [SerializeField] private GameObject _reviveButton;
    [SerializeField] private GameObject _newHighscoreImage;
    [SerializeField] private GameObject _highscorePS;
    [SerializeField] private GameObject _unlockNotice;
    [SerializeField] private GUIHorizontalMovement _instructions;
    [SerializeField] private GameObject _unlockImage;
    [SerializeField] private Wiggle _wiggleScript;

    private float _currentTimer;
    private GameObject _particleEffect;
    private bool _restarting;
    private bool _unseenUnlockedStuff;
    private bool _allowRestart = true;

    protected override void OnEnable() {
        base.OnEnable();
        _currentTimer = _reviveSeconds;
        _reviveCounterLabel.text = _reviveSeconds.ToString();
        if(!GameController.Instance.ReviveAvailable) {
            _reviveButton.SetActive(false);
        } else {
            _reviveButton.SetActive(true);
        }

        Invoke("AddHeartbeat", 0.5F);
        Invoke("AnimateInstructions", 0.5F);

        _scoreLabel.text = "$" + ScoreController.Instance.CurrentScore;
        _highscoreLabel.text = PersistenceEngine.Instance.HighScore.ToString();
        if(ScoreController.Instance.Highscore) {
            _newHighscoreImage.SetActive(true);
            // One orthographic size below the camera centre is the bottom edge of the view.
            Vector3 targetPos = Camera.main.transform.position - new Vector3(0, 1, 0) * Camera.main.orthographicSize;
            _particleEffect = SimplePool.Spawn(_highscorePS, targetPos, _highscorePS.transform.rotation);
        } else {
            _newHighscoreImage.SetActive(false);
        }

        if(_unseenUnlockedStuff) {
            _unlockNotice.SetActive(true);
            _wiggleScript.StartWiggle();
        } else {
            _unlockNotice.SetActive(false);
            _wiggleScript.StopWiggle();
        }
        _restarting = false;
    }

    void OnDisable() {
       
        if(_particleEffect != null) {
            SimplePool.Despawn(_particleEffect);
        }
    }

    private void Update() {
        _currentTimer -= Time.deltaTime;
        // The integer cast gives the label value: 2.3 seconds left shows 3. The cast truncates
        // toward zero, so at -0.5 the label still shows 1, and the button hides only once the
        // timer reaches -1.
        if ((int)_currentTimer + 1 > 0) {
            _reviveCounterLabel.text = ((int)_currentTimer + 1).ToString();
        }else {
            _reviveButton.SetActive(false);
        }
    }
  
    private void AddHeartbeat() {
        // After a revive, the next opening skips this animation and only allows restart again.
        if(_allowRestart) {
            _reviveButton.transform.DOScale(Vector3.one, 0.30F).OnComplete(() => {
                // The button's Button component is enabled only after the scale-in finishes.
                _reviveCounterLabel.transform.parent.gameObject.GetComponent<ScaleBeat>().Animate();
                _reviveButton.GetComponent<Button>().enabled = true;
            });
        }
        _allowRestart = true;
    }

    private void AnimateInstructions() {
        _instructions.enabled = true;
    }

    #region Button Events

    public void ButtonRevive() {
        // Cancels pending AddHeartbeat and AnimateInstructions calls so they cannot act on the
        // closing screen.
        CancelInvoke();
        Disable(() => {
            CanvasController.Instance.TransitionToRevivedGame();
        });
        _allowRestart = false;
    }

    public void ButtonRate() {
        Debug.Log("Rate Button Pressed");
    }

    public void ButtonShare() {
        Debug.Log("Share Button Pressed");
    }

    public void ButtonMissions() {
        Debug.Log("Missions Button Pressed");
    }

    public void ButtonRestart() {
        // _restarting blocks repeat taps while Disable runs. _allowRestart blocks a restart after
        // a revive until AddHeartbeat resets it.
        if (!_restarting) {
            if (_allowRestart) {
                _restarting = true;
                CancelInvoke();
                Disable(() => {
                    CanvasController.Instance.TransitionToGame();
                });
            }
        }
    }

    #endregion
}
