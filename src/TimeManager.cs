/*
 * Tracks elapsed session time while unpaused, and once a session duration is set, quits the
 * application when elapsed time passes it. Every unpaused frame it also asks StatisticVariable to
 * recompute the average time per pair. Times are formatted as hh:mm:ss for display. Later
 * instances destroy their own component in Awake.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private static TimeManager _instance;
    public static TimeManager Instance { get { return _instance; } }

    bool m_isPause;
    float m_timeSpend;

    bool m_initCountdown;
    float m_sessionDuration;

    private StatisticVariable m_statVariables;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        m_statVariables = StatisticVariable.Instance;
    }

    void Update()
    {
        if (!IsPause)
        {
            // Recomputed before this frame's time is added.
            m_statVariables.ComputeMediumTime();

            m_timeSpend += Time.deltaTime;

            if (m_initCountdown)
            {
                // Strict comparison, so quitting happens on the first frame where elapsed time
                // exceeds the duration.
                if (m_sessionDuration < m_timeSpend)
                {
                    QuitApp();
                }
            }
        }
    }

    public float GetTimeSpend()
    {
        return m_timeSpend;
    }

    public void SetSessionDuration(float duration)
    {
        // Setting a duration is what switches on the countdown; no call here switches it off.
        m_initCountdown = true;
        m_sessionDuration = duration;
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    public bool IsPause
    {
        get
        {
            return m_isPause;
        }
        set
        {
            m_isPause = value;
        }
    }

    public float TimeSpend => m_timeSpend;

    public bool InitCountdown => m_initCountdown;

    #region Utiles
    public string GetStringTimeLeft()
    {
        int time = Mathf.RoundToInt(m_sessionDuration - m_timeSpend);

        string result = "";

        // Integer division splits whole seconds into hours, minutes and seconds: 3725 seconds
        // gives 01:02:05.
        result += (time / 3600).ToString("00") + ":";
        time = time % 3600;
        result += (time / 60).ToString("00") + ":";
        time = time % 60;
        result += (time).ToString("00");

        return result;
    }

    public string GetStringTimeSpend()
    {
        int time = Mathf.RoundToInt(m_timeSpend);

        string result = "";

        result += (time / 3600).ToString("00") + ":";
        time = time % 3600;
        result += (time / 60).ToString("00") + ":";
        time = time % 60;
        result += (time).ToString("00");

        return result;
    }
    #endregion
}
