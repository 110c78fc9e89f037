/*
 * Base for cards: it holds a found flag, a rest position that animations return to, and sizing
 * from a base scale of 1.2.
 */
using UnityEngine;

public class BasicCardScript : MonoBehaviour
{
    protected bool cardFound = false;
    protected Vector3 initPos = Vector3.zero;
    protected const float m_baseSize = 1.2f;

    public bool CardFound { get { return cardFound; } }

    public void SetScaleFromVariable()
    {
        // TailleCarte is read as a percentage: 50 gives 0.5 × 1.2 = 0.6 on every axis.
        transform.localScale = ((Variables.Instance.TailleCarte/100.0f) * m_baseSize) * Vector3.one;
    }

    public void SetScale(float scale)
    {
        transform.localScale = (scale * m_baseSize) * Vector3.one;
    }

    public void SetPosition(Vector3 newPos)
    {
        initPos = newPos;
        this.transform.position = newPos;
    }
}
