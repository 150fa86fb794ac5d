/*
 * Shows race progress on a slider that is fed the player's world z position every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DistanceBar : MonoSingleton<DistanceBar> {

    [SerializeField]
    Slider slider;
    [SerializeField]
    TextMeshProUGUI currentT, nextT;

    [SerializeField]
    int total;

    private void OnEnable()
    {
           
    }

    /// <summary>
    /// Must run before a race so the range is set; a LevelLength of 10 gives a maximum of 420, and
    /// the labels show the zero-based Level plus one and plus two.
    /// </summary>
    public void SliderCheck () {
        slider.value = 0;
        slider.minValue = 0;
        total = LevelController.Instance.LevelLength * 42;
        slider.maxValue = total;

        currentT.text = (PersistenceEngine.Instance.Level + 1) + string.Empty;
        nextT.text = (PersistenceEngine.Instance.Level + 2) + string.Empty;

    }

    // Update is called once per frame
    void Update () {
        if (slider != null)
        {
            slider.value = (GameController.Instance.Player.transform.position.z);
        }
    }
}
