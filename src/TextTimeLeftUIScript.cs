/*
 * Each frame shows either the remaining time or the elapsed time, with a matching localized label,
 * depending on whether TimeManager has a session duration set.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class TextTimeLeftUIScript : MonoBehaviour
{
    TimeManager m_timeManager;

    [SerializeField] private Text m_textAreaInfo;
    [SerializeField] private Text m_textAreaTimeLeft;

    private string m_baseMessageLeft = "b";
    private string m_baseMessageSpend = "a";

    // Start is called before the first frame update
    void Start()
    {
        m_timeManager = TimeManager.Instance;

        // Translated labels replace the placeholder defaults once Start runs.
        m_baseMessageLeft = LocalizationManager.GetTermTranslation("TimeLeft");
        m_baseMessageSpend = LocalizationManager.GetTermTranslation("TimeSpend");
    }

    // Update is called once per frame
    void Update()
    {

        m_textAreaInfo.text = (m_timeManager.InitCountdown) ? m_baseMessageLeft : m_baseMessageSpend;
        m_textAreaTimeLeft.text = (m_timeManager.InitCountdown) ? m_timeManager.GetStringTimeLeft() : m_timeManager.GetStringTimeSpend();
    }
}
