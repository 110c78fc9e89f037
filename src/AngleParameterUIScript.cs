/*
 * Copies the four directional patient capability values from the shared Variables singleton onto
 * four slider blocks every frame. The sliders therefore only display those values, and anything
 * changed through them is overwritten on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using LorreNix.Core.Extensions;

public class AngleParameterUIScript : MonoBehaviour
{
    [SerializeField] private LorreNix.Parameters.SliderBlockV2 m_sliderUp;
    [SerializeField] private LorreNix.Parameters.SliderBlockV2 m_sliderDown;
    [SerializeField] private LorreNix.Parameters.SliderBlockV2 m_sliderLeft;
    [SerializeField] private LorreNix.Parameters.SliderBlockV2 m_sliderRight;

    Variables m_variables;

    // Start is called before the first frame update
    void Start()
    {
        m_variables = Variables.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        m_sliderUp.RawValue = Variables.Instance.PatientCapabilityUp;
        m_sliderDown.RawValue = Variables.Instance.PatientCapabilityDown;
        m_sliderLeft.RawValue = Variables.Instance.PatientCapabilityLeft;
        m_sliderRight.RawValue = Variables.Instance.PatientCapabilityRight;
    }
}
