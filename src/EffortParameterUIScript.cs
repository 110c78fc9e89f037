/*
 * Each frame copies the four directional effort percentages from Variables into offset slider
 * blocks. It also recomputes each slider's upper bound from the matching capability, so the
 * sliders follow the shared settings rather than drive them.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffortParameterUIScript : MonoBehaviour
{
    [SerializeField] private OffsetSliderBlock m_sliderUp;
    [SerializeField] private OffsetSliderBlock m_sliderDown;
    [SerializeField] private OffsetSliderBlock m_sliderLeft;
    [SerializeField] private OffsetSliderBlock m_sliderRight;

    // Update is called once per frame
    void Update()
    {
        // RawValue clamps against the Max left from the previous frame, because the new Max values
        // are only assigned below.
        m_sliderUp.RawValue = Variables.Instance.PatientEffortUpPourcent;
        m_sliderDown.RawValue = Variables.Instance.PatientEffortDownPourcent;
        m_sliderLeft.RawValue = Variables.Instance.PatientEffortLeftPourcent;
        m_sliderRight.RawValue = Variables.Instance.PatientEffortRightPourcent;

        // Max is how far, in percent, the capability can grow before it reaches the theoretical
        // maximum, capped at 100. With a maximum of 30 and a capability of 20, (30/20 - 1) * 100 =
        // 50. With a capability of 10, the raw 200 is capped to 100.
        m_sliderUp.Max = Mathf.Min(100f, (Variables.Instance.TheoryMaxOfMaxCapability / Variables.Instance.PatientCapabilityUp - 1f) * 100f);
        m_sliderDown.Max = Mathf.Min(100f, (Variables.Instance.TheoryMaxOfMaxCapability / Variables.Instance.PatientCapabilityDown - 1f) * 100f);
        m_sliderLeft.Max = Mathf.Min(100f, (Variables.Instance.TheoryMaxOfMaxCapability / Variables.Instance.PatientCapabilityLeft - 1f) * 100f);
        m_sliderRight.Max = Mathf.Min(100f, (Variables.Instance.TheoryMaxOfMaxCapability / Variables.Instance.PatientCapabilityRight - 1f) * 100f);
    }
}
