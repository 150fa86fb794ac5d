/*
 * Keeps the current run's score and its on-screen label, raising events so other components can
 * react. AddScore increments the count and raises OnCurrentScore. On GameController.OnLose,
 * GameOver reports the final score, then compares it with the stored high score and saves it if it
 * is higher. OnReset zeroes the count and the highscore flag. AnimateLabelCount animates any label
 * counting from one amount to another as dollars.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScoreController : MonoSingleton<ScoreController>
{
    public delegate void ScoreEvent(int score);

    public static event ScoreEvent OnHighscore;

    public static event ScoreEvent OnScore;

    public static event ScoreEvent OnCurrentScore;

    #region Serializables
    /// <summary>
    /// Referencia del texto que dice el puntaje
    /// </summary>
    [SerializeField] private TextMeshProUGUI _scoreLabel;
    #endregion

    #region Privates
    /// <summary>
    /// Puntaje actual
    /// </summary>
    private int _currentScore;
    /// <summary>
    /// ¿Es highscore?
    /// </summary>
    private bool _highscore;
    #endregion

    public int CurrentScore { get { return _currentScore; } }
    public bool Highscore { get { return _highscore; } }

    protected override void Awake()
    {
        base.Awake();

        _currentScore = 0;
        _scoreLabel.text = _currentScore.ToString();
    }

    private void OnEnable()
    {
        GameController.OnStart += GameStart;
        GameController.OnLose += GameOver;
        GameController.OnReset += GameReset;

        PlayerController.OnPickup += Pickup;
    }

    private void OnDisable()
    {
        GameController.OnStart -= GameStart;
        GameController.OnLose -= GameOver;
        GameController.OnReset -= GameReset;

        PlayerController.OnPickup -= Pickup;
    }

    public void GameStart()
    {
        
    }

    void GameOver()
    {
        // OnScore is raised for every game over, before the high score check.
        if (OnScore != null)
        {
            OnScore(_currentScore);
        }

        // Only a strictly greater score is a new high score; tying the stored value changes
        // nothing.
        if (_currentScore > PersistenceEngine.Instance.HighScore)
        {
            _highscore = true;

            if (OnHighscore != null)
            {
                OnHighscore(_currentScore);
            }

            PersistenceEngine.Instance.HighScore = _currentScore;
        }
    }

    void GameReset()
    {
        _currentScore = 0;

        _scoreLabel.text = _currentScore.ToString();

        _highscore = false;
    }

    void AddScore()
    {
        _currentScore++;

        _scoreLabel.text = _currentScore.ToString();

        if (OnCurrentScore != null)
        {
            OnCurrentScore(_currentScore);
        }
    }

    void Pickup()
    {
        
    }

    IEnumerator AnimateLabel(int from, int to, TextMeshProUGUI label, float delay = 0.0f)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float totalTime = 0.5f;//seconds
        int amountAdded = to - from;
        // Frames come from the current frame time: over 0.5 s at 0.02 s that gives 25 frames, so
        // counting 0 to 100 adds 4 per frame.
        int frames = (int)(totalTime / Time.deltaTime);
        int amountPerFrame = amountAdded / frames;

        // When the step rounds down to 0, it counts by 1 for amountAdded frames instead: 0 to 10
        // takes 10 frames.
        if (amountPerFrame == 0)
        {
            amountPerFrame = 1;
            frames = amountAdded;
        }

        int currentAmount = from;

        for (int x = 0; x < frames; x++)
        {
            currentAmount += amountPerFrame;
            label.text = "$" + currentAmount;

            yield return null;
        }
        // Ends on the exact target whatever rounding the steps lost.
        label.text = "$" + to;
    }

    public void AnimateLabelCount(int from, int to, TextMeshProUGUI label, float delay = 0.0f)
    {
        StartCoroutine(AnimateLabel(from, to, label, delay));
    }
}
