/*
 * Keeps the current level in step with the saved level: each GameController reset reloads it,
 * resets the length, then rebuilds the track and racers in that order; OnStart does only the first
 * two steps.
 */
using UnityEngine;

public class LevelController : MonoSingleton<LevelController> {
	public int CurrentLevel;
	public int LevelLength = 30; // in game meters per race

	/// <summary>
	/// CurrentLevel is zero-based, so level 0 reads "LEVEL 1".
	/// </summary>
	public string CurrentLevelDescription { get { return "LEVEL " + (CurrentLevel + 1); } }

	void OnEnable() {
        GameController.OnReset += OnReset;
    }

    void OnDisable() {
        GameController.OnReset -= OnReset;
    }

    private void OnReset() {
		CurrentLevel = PersistenceEngine.Instance.Level;
		LevelInfo ();
		TrackManager.Instance.New ();
		RacersManager.Instance.RaceSetup ();
    }

	public void OnStart()
    {
		CurrentLevel = PersistenceEngine.Instance.Level;
		LevelInfo ();
    }

	public void LevelInfo() {
		LevelLength = 30;
	}
}
