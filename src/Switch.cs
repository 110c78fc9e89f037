/*
 * Drives a two-button on/off control. SetState acts only when the state differs: it recolors both
 * buttons' images and texts so the active side shows the select colors, stores the state, then
 * raises m_changeStatusEvent so listeners see the new state. Start paints the initial state, which
 * is off unless SetState ran first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Switch : MonoBehaviour
{
    [System.Serializable]
    public class ChangeStatusEvent : UnityEvent<bool> { }

    [SerializeField]
    private GameObject m_onButton = null;
    [SerializeField]
    private GameObject m_offButton = null;

    [SerializeField]
    private Color m_selectColor;
    [SerializeField]
    private Color m_unselectColor;
    [SerializeField]
    private Color m_selectTextColor;
    [SerializeField]
    private Color m_unselectTextColor;

    private bool m_state;

    public ChangeStatusEvent m_changeStatusEvent;

    void Start()
    {
        ChangeColor(m_state);
    }

    public void SetState(bool _state)
    {
        if (m_state != _state)
        {
            ChangeColor(_state);
            m_state = _state;
            m_changeStatusEvent.Invoke(m_state);
        }

    }

    /// <summary>
    /// Only repaints; it neither stores the state nor raises the event. Each button needs an Image
    /// and a Text on itself or a child.
    /// </summary>
    public void ChangeColor(bool _state)
    {
        if (_state)
        {
            m_onButton.GetComponent<Image>().color = m_selectColor;
            m_offButton.GetComponent<Image>().color = m_unselectColor;
            m_onButton.GetComponentInChildren<Text>().color = m_selectTextColor;
            m_offButton.GetComponentInChildren<Text>().color = m_unselectTextColor;
        }
        else
        {
            m_onButton.GetComponent<Image>().color = m_unselectColor;
            m_offButton.GetComponent<Image>().color = m_selectColor;
            m_onButton.GetComponentInChildren<Text>().color = m_unselectTextColor;
            m_offButton.GetComponentInChildren<Text>().color = m_selectTextColor;
        }
    }
}
