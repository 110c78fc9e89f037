using UnityEngine;
using LorreNix.Parameters;

/// <summary>
/// Shows TempsMaintien on the slider every frame.
/// </summary>
public class SliderTempsMaintienUIScript : MonoBehaviour
{
    Variables m_variables;

    SliderBlockV2 m_sliderBlock;

    // Start is called before the first frame update
    void Start()
    {
        m_variables = Variables.Instance;
        m_sliderBlock = GetComponent<SliderBlockV2>();
    }

    // Update is called once per frame
    void Update()
    {
        m_sliderBlock.RawValue = m_variables.TempsMaintien;
    }
}
