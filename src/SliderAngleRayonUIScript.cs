/*
 * Each frame copies the tracker ray angle setting from Variables into the slider block on the same
 * GameObject, so the slider only displays that setting.
 */
using UnityEngine;
using LorreNix.Parameters;

public class SliderAngleRayonUIScript : MonoBehaviour
{
    SliderBlockV2 m_slider;

    void Start()
    {
        m_slider = GetComponent<SliderBlockV2>();
    }

    // Update is called once per frame
    void Update()
    {
        m_slider.RawValue = Variables.Instance.m_angleRayonTracker;
    }
}
