/*
 * Makes a Light's intensity wander randomly around its starting value through a coroutine, and
 * lets a heatwave interrupt that. HeatwaveIncoming sets StopFlickering and a timer. While the
 * timer runs, Update fades the light toward zero. After it ends, Update fades back to the base
 * intensity and clears StopFlickering, and the flicker coroutine restarts. Instances marked
 * changedByHeatwave register with CameraManager in Awake.
 */
using System.Collections;
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    [SerializeField] private bool lightForHeatwaveCamFocus;
    [SerializeField] private bool changedByHeatwave;
    /// <summary>
    /// Maximum reduction from the base light intensity
    /// </summary>
    [SerializeField] private float MaxReduction;
    /// <summary>
    /// Maximum addition from the base light intensity
    /// </summary>
    [SerializeField] private float MaxIncrease;
    /// <summary>
    /// Damping rate for changing from one intenisty level to another
    /// </summary>
    [SerializeField] private float RateDamping;
    /// <summary>
    /// How quickly the light changes intensity
    /// </summary>
    [SerializeField] private float Strength;
    [SerializeField] private bool StopFlickering;
    [SerializeField] private Light _lightSource;
    private bool _flickering ;

    private float heatwaveTimer;
    private float _baseIntensity;
    private void Awake()
    {
        if (changedByHeatwave)
        {
                UnitySingleton<CameraManager>.Instance.AddLightFlickerForHeatwave(this);
        }
    }
    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which fills in these
    /// defaults.
    /// </summary>
    void Reset()
    {
        MaxReduction = .2f;
        MaxIncrease = .2f;
        RateDamping = .1f;
        Strength = 300;
    }

    void Start()
    {
        // Flicker ranges and the post-heatwave recovery are both measured from the intensity the
        // light has at Start.
        _baseIntensity = _lightSource.intensity;
        StartCoroutine(DoFlicker());
    }


    private void Update()
    {
        // The coroutine sets _flickering before its first yield, so this check never starts a
        // second loop alongside a running one.
        if (!StopFlickering && !_flickering)
            StartCoroutine(DoFlicker());
        if (StopFlickering && heatwaveTimer > 0)
        {
            if (_lightSource.intensity > 0)
            {
                _lightSource.intensity = Mathf.Lerp(_lightSource.intensity, 0f, 5 * Time.deltaTime);
            }
            heatwaveTimer -= Time.deltaTime;
            // Lerp only approaches zero, so intensity is snapped to 0 once it is within 0.25.
            if (_lightSource.intensity <= 0.25f)
            {
                _lightSource.intensity = 0;

            }
            if (heatwaveTimer <= 0 && (lightForHeatwaveCamFocus))
            {
                Destroy(GetComponent<CameraFocus>());

            }
        }
        else if (StopFlickering)
        {
            // At a rate of 0.05 per second, recovering from 0 to within 0.25 of a base of 1 takes
            // about ln(4)/0.05, roughly 28 s.
            _lightSource.intensity = Mathf.Lerp(_lightSource.intensity, _baseIntensity, 0.05f * Time.deltaTime);
            if (_lightSource.intensity >= _baseIntensity - 0.25f)
            {
                _lightSource.intensity = _baseIntensity;
                StopFlickering = false;
            }
        }
    }



    IEnumerator DoFlicker()
    {

        _flickering = true;
        while (!StopFlickering)
        {
            // With the Reset defaults and a base of 1, the target lies between 0.8 and 1.2.
            // Strength 300 times a frame of about 0.016 s exceeds 1, which Lerp clamps, so the
            // light jumps to the target every RateDamping seconds.
            _lightSource.intensity = Mathf.Lerp(_lightSource.intensity, Random.Range(_baseIntensity - MaxReduction, _baseIntensity + MaxIncrease), Strength * Time.deltaTime);
            yield return new WaitForSeconds(RateDamping);
        }
        _flickering = false;
    }

    public void HeatwaveIncoming(float time)
    {
        heatwaveTimer = time;
        // Setting StopFlickering ends the coroutine's loop after its current wait.
        StopFlickering = true;
    }

}
