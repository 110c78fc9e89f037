/*
 * Shows the pair count on a slider block fixed to a maximum of 8. A second slider acts as an
 * overlay whose value grows as fewer pairs fit.
 */
using UnityEngine;
using UnityEngine.UI;
using LorreNix.Parameters;

public class SliderNPairsUIScript : MonoBehaviour
{
    SliderBlockV2 m_slider;
    Variables m_variables;

    private const int maxValueSlider = 8;

    [SerializeField] Slider m_sliderHider;

    void Start()
    {
        m_slider = GetComponent<SliderBlockV2>();
        m_variables = Variables.Instance;

        m_slider.Max = maxValueSlider;
        m_sliderHider.maxValue = maxValueSlider - 1;
    }

    // Update is called once per frame
    void Update()
    {
        // With 5 possible pairs the hider is set to 3, covering the positions that cannot be
        // reached; the result is clamped to 0..7.
        m_sliderHider.value = Mathf.Clamp(maxValueSlider - SpawnManager.Instance.NbPossibleMaxPaire, 0, maxValueSlider - 1);
        // The displayed count is the requested number of pairs limited to what fits, and never
        // below 1.
        m_slider.RawValue = Mathf.Max(1, Mathf.Min(m_variables.m_nbPaires, SpawnManager.Instance.NbPossibleMaxPaire));
    }
}
