/*
 * Only holds three public float fields; no code here sets them.
 */
using UnityEngine;

public class DebugInfos : MonoBehaviour
{
    public float m_distance;
    public float m_angleMesured;
    public float m_radiusMaxInDirection;
}
