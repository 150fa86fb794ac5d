/*
 * A singleton that drives the scene's look: the skybox's three gradient colours, a shared pillar
 * material colour, a camera field-of-view pull, and slow motion. Gradients and pillar colours are
 * shuffled, and one shared index walks both in step. Switch fades a full-screen image in and out,
 * then advances the index and runs two coroutines that ease the skybox and pillar colours.
 * _switching blocks further switches until the pillar coroutine ends. BackToFirst reshuffles so
 * the new first entry differs from the current one, then eases to it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class GradientSwitcher : MonoSingleton<GradientSwitcher>
{
    [SpaceAttribute(15)]
    [SerializeField] private float _switchTime = 0.5f;
    [SerializeField] private Gradient[] _gradients;
    [SerializeField] private Color[] _pillarColors;
    [SerializeField] private Material _pillarMaterialTemplate;

    [Range(0f, 1f)]
    [SerializeField] private float _slowMoPct = 0.3f;
    [SerializeField] private float _slowMoDuration = 0.5f;

    [SerializeField] private Image _flasher;
    [SerializeField] AnimationCurve _switchEasing;
    /// <summary>
    /// A copy of the template, so colour changes do not touch the template asset. Renderers read it
    /// through PillarMaterial.
    /// </summary>
    private Material _pillarMaterial;
    private float _originalFixedDeltaTime;
    private Material _skyboxGradient;
    private int _gradientIndex;
    private Gradient[] _shuffledGradients;
    private Color[] _shuffledPillarColors;
    private Camera _camera;
    private float _cameraOriginalFOV;
    private bool _pullingCamera;
    private bool _switching;

    public Material PillarMaterial { get { return _pillarMaterial; } }

    [System.Serializable]
    public struct Gradient
    {
        public Color TopColor;
        public Color MiddleColor;
        public Color BottomColor;

        /// <summary>
        /// Uses the struct's field-by-field Equals, so two gradients match when all three colours
        /// match.
        /// </summary>
        public static bool operator == (Gradient g1, Gradient g2)
        {
            return g1.Equals(g2);
        }

        public static bool operator != (Gradient g1, Gradient g2)
        {
            return !g1.Equals(g2);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        _gradientIndex = 0;
        _skyboxGradient = RenderSettings.skybox;
        // The shuffles work in place, so _shuffledGradients and _gradients are the same array. The
        // _gradients[0] read below is therefore the first shuffled entry.
        _shuffledGradients = ShuffleArray(_gradients);
        _shuffledPillarColors = ShuffleColors(_pillarColors);
        // The skybox material itself is changed, so the colours set here persist on that material.
        _skyboxGradient.SetColor("_TopColor", _gradients[_gradientIndex].TopColor);
        _skyboxGradient.SetColor("_MiddleColor", _gradients[_gradientIndex].MiddleColor);
        _skyboxGradient.SetColor("_BottomColor", _gradients[_gradientIndex].BottomColor);
        _camera = Camera.main;
        _cameraOriginalFOV = _camera.fieldOfView;
        _originalFixedDeltaTime = Time.fixedDeltaTime;
        // For the same reason, _pillarColors[0] is the first shuffled pillar colour.
        _pillarMaterial = new Material(_pillarMaterialTemplate);
        _pillarMaterial.SetColor("_Color", _pillarColors[0]);
    }

    public void BackToFirst()
    {
        // Gradient and Color are structs, so these copies survive the reshuffle that follows.
        Gradient oldGradient = _shuffledGradients[_gradientIndex];
        Color oldColor = _shuffledPillarColors[_gradientIndex];
        _shuffledGradients = ShuffleArray(_gradients);

        // Reshuffles until the first entry differs from the current one. This needs at least two
        // distinct gradients, and likewise two distinct pillar colours, or the loop does not end.
        while (oldGradient == _shuffledGradients[0])
        {
            _shuffledGradients = ShuffleArray(_gradients);
        }

        _shuffledPillarColors = ShuffleColors(_pillarColors);

        while (oldColor == _shuffledPillarColors[0])
        {
            _shuffledPillarColors = ShuffleColors(_pillarColors);
        }

        // Does not check _switching, and its pillar coroutine still clears that flag when it
        // finishes.
        StartCoroutine(SwitchToColors(oldGradient.TopColor, oldGradient.MiddleColor, oldGradient.BottomColor, _shuffledGradients[0].TopColor, _shuffledGradients[0].MiddleColor, _shuffledGradients[0].BottomColor));
        StartCoroutine(SwitchPillarColors(oldColor, _shuffledPillarColors[0]));
        _gradientIndex = 0;
    }

    public void Switch()
    {
        if (_switching) {
            return;
        }
        _switching = true;

        Color aux = _flasher.color;
        aux.a = 1f;
        // Fades the flasher in over 0.1 s and out over 0.15 s. The colours change only after the
        // flash has faded.
        _flasher.DOColor(aux, 0.1f).OnComplete(
            delegate {
                aux.a = 0f;
                _flasher.DOColor(aux, 0.15f).OnComplete(
                    delegate {
                        int lastIndex = _gradientIndex;
                        _gradientIndex += 1;

                        // Wraps around. With four gradients, index 3 advances to 0.
                        if (_gradientIndex >= _shuffledGradients.Length) {
                            _gradientIndex = 0;
                        }

                        Gradient from = _shuffledGradients[lastIndex], to = _shuffledGradients[_gradientIndex];
                        StartCoroutine(SwitchToColors(from.TopColor, from.MiddleColor, from.BottomColor, to.TopColor, to.MiddleColor, to.BottomColor));
                        StartCoroutine(SwitchPillarColors(_shuffledPillarColors[lastIndex], _shuffledPillarColors[_gradientIndex]));
                    }
                );
            }
        );
    }

    public void PullCamera()
    {
        // Blocks a new pull until this sequence completes.
        if (_pullingCamera) {
            return;
        }
        _pullingCamera = true;
        SlowMotion();

        Sequence sequence = DOTween.Sequence();
        // Widens the view quickly and then eases back to the FOV recorded in Awake.
        sequence.Append(_camera.DOFieldOfView(74f, 0.3f).SetEase(Ease.InOutSine));
        sequence.Append(_camera.DOFieldOfView(_cameraOriginalFOV, 2f).SetEase(Ease.InOutSine));
        sequence.OnComplete(delegate { _pullingCamera = false; });
    }

    /// <summary>
    /// Blends timeScale down to _slowMoPct, holds it, then blends back to 1.
    /// </summary>
    public void SlowMotion()
    {
        Sequence sequence = DOTween.Sequence();
        // Scales the physics step by the same factor, so physics stays smooth. At 0.3, a step of
        // 0.02 becomes 0.006.
        float fixedDeltaTime = Time.fixedDeltaTime * _slowMoPct;
        sequence.Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, _slowMoPct, 0.05f));
        sequence.Join(DOTween.To(() => Time.fixedDeltaTime, x => Time.fixedDeltaTime = x, fixedDeltaTime, 0.05f));
        // This hold runs in scaled time by DOTween's default, so at 0.3 a hold of 0.5 lasts about
        // 1.7 real seconds.
        sequence.AppendInterval(_slowMoDuration);
        sequence.Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1f, 0.15f));
        // Restores the value saved in Awake rather than the value read at this call.
        sequence.Join(DOTween.To(() => Time.fixedDeltaTime, x => Time.fixedDeltaTime = x, _originalFixedDeltaTime, 0.15f));
    }

    private IEnumerator SwitchToColors(Color fromTopColor, Color fromMiddleColor, Color fromBottomColor, Color toTopColor, Color toMiddleColor, Color toBottomColor)
    {
        float currentTime = 0f;
        // Expects _switchTime above zero, since it divides by it. Time.deltaTime is scaled, so
        // slow motion also slows the colour change.
        while (currentTime <= _switchTime)
        {
            float normalizedTime = currentTime / _switchTime;
            // All three colours use the same eased fraction, so they change in step.
            _skyboxGradient.SetColor("_TopColor", Color.Lerp(fromTopColor, toTopColor, _switchEasing.Evaluate(normalizedTime)));
            _skyboxGradient.SetColor("_MiddleColor", Color.Lerp(fromMiddleColor, toMiddleColor, _switchEasing.Evaluate(normalizedTime)));
            _skyboxGradient.SetColor("_BottomColor", Color.Lerp(fromBottomColor, toBottomColor, _switchEasing.Evaluate(normalizedTime)));

            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator SwitchPillarColors(Color fromColor, Color toColor)
    {
        float currentTime = 0f;
        while (currentTime <= _switchTime)
        {
            float normalizedTime = currentTime / _switchTime;
            _pillarMaterial.SetColor("_Color", Color.Lerp(fromColor, toColor, _switchEasing.Evaluate(normalizedTime)));

            currentTime += Time.deltaTime;
            yield return null;
        }
        // Only this coroutine clears the flag, so Switch stays locked until the pillar fade ends.
        _switching = false;
    }

    private Gradient[] ShuffleArray(Gradient[] array)
    {
        // Shuffles from the end: each pass swaps a random entry from the unshuffled front into the
        // last unshuffled slot. The array is changed in place and then returned.
        System.Random rng = new System.Random();
        int length = array.Length;
        while (length > 0)
        {
            int randomIndex = rng.Next(length);
            length--;
            Gradient aux = array[randomIndex];
            array[randomIndex] = array[length];
            array[length] = aux;
        }
        return array;
    }

    private Color[] ShuffleColors(Color[] array)
    {
        System.Random rng = new System.Random();
        int length = array.Length;
        while (length > 0)
        {
            int randomIndex = rng.Next(length);
            length--;
            Color aux = array[randomIndex];
            array[randomIndex] = array[length];
            array[length] = aux;
        }
        return array;
    }
}
