/*
 * Keeps the session's game statistics: mistakes, pairs found, cards shown, average time per pair
 * and average cards shown per pair. Each Notify or Compute method updates a counter or average and
 * raises the matching string event for display. Once GPInit is set, it also writes the value as a
 * named result and pushes all results. TimeManager calls ComputeMediumTime every unpaused frame,
 * and card and pair notifications recompute the cards-per-pair average. Later instances destroy
 * their own component in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Virtualis;
using Virtualis.Communication;
using Virtualis.PatientManager;
using Virtualis.PatientManager.Result;

/// <summary>
/// Serializable so string listeners can be wired up in the Inspector.
/// </summary>
[Serializable]
public class MyStringEvent : UnityEvent<string>
{
}

public class StatisticVariable : MonoBehaviour
{
    private static StatisticVariable _instance;

    [SerializeField] private int m_cardShowByMistake;
    [SerializeField] private float m_mediumTimePerPair;
    [SerializeField] private float m_mediumCardForPair;

    [SerializeField] private int m_nPairsFound;
    [SerializeField] private int m_cardShow;

    TimeManager m_timeManager;

    public MyStringEvent m_eventPairFoundActualized;
    public MyStringEvent m_eventMediumTimeActualized;
    public MyStringEvent m_eventCardShowByMistakeActualized;
    public MyStringEvent m_eventMediumCardActualized;

    public static StatisticVariable Instance {
        get { return _instance; }
    }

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

    private void Start()
    {
        m_timeManager = TimeManager.Instance;
    }

    public void NotifyCardShowByMistake()
    {
        m_cardShowByMistake++;
        m_eventCardShowByMistakeActualized.Invoke(m_cardShowByMistake.ToString());

        if (Variables.Instance.GPInit)
        {
            PatientManager.GPv3.SetResult("card_show_by_mistake", m_cardShowByMistake);
            PatientManager.Communication.UpdateAllResults();
        }
    }

    public void ComputeMediumTime()
    {
        // Elapsed seconds per pair, rounded to a whole number, or 0 before any pair so there is no
        // division by zero. For example, 95 seconds over 2 pairs gives 47.5, stored as 48.
        m_mediumTimePerPair = m_nPairsFound == 0 ? 0 : Mathf.RoundToInt(m_timeManager.GetTimeSpend() / m_nPairsFound);
        m_eventMediumTimeActualized.Invoke(m_mediumTimePerPair.ToString());

        if (Variables.Instance.GPInit)
        {
            PatientManager.GPv3.SetResult("average_time_for_pair", m_mediumTimePerPair);
            PatientManager.Communication.UpdateAllResults();
        }
    }

    public void NotifyNewPairFound()
    {
        m_nPairsFound++;
        m_eventPairFoundActualized.Invoke(m_nPairsFound.ToString());

        if (Variables.Instance.GPInit)
        {
            PatientManager.GPv3.SetResult("pairs_found", m_nPairsFound);
            PatientManager.Communication.UpdateAllResults();
        }

        // A new pair changes the divisor, so the cards-per-pair average is refreshed as well.
        ComputeMediumCardShowForPair();
    }

    public void NotifyCardShow()
    {
        m_cardShow++;
        ComputeMediumCardShowForPair();
    }

    public void ComputeMediumCardShowForPair()
    {
        // Before the first pair the average is simply the number of cards shown. Afterwards, 7
        // cards over 2 pairs gives 3.5, displayed as "3.50".
        if (m_nPairsFound == 0)
        {
            m_mediumCardForPair = m_cardShow;
        }
        else
        {
            m_mediumCardForPair = 1f * m_cardShow / m_nPairsFound;
        }

        m_eventMediumCardActualized.Invoke(m_mediumCardForPair.ToString("F2"));

        if (Variables.Instance.GPInit)
        {
            PatientManager.GPv3.SetResult("average_card_for_pair", m_mediumCardForPair);
            PatientManager.Communication.UpdateAllResults();
        }
    }
}
