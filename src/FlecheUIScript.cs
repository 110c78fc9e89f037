/*
 * Each frame, rotates m_arrow about Z to m_angleRayonTracker minus 90 degrees.
 */
using UnityEngine;

public class FlecheUIScript : MonoBehaviour
{
    [SerializeField]
    RectTransform m_arrow;
    void Update()
    {
        m_arrow.localEulerAngles = new Vector3(0.0f, 0.0f, -90.0f + Variables.Instance.m_angleRayonTracker);
    }
}
