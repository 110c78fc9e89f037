/*
 * Forwards each DeathNotification call to whatever listeners m_deathEvent holds.
 */
using UnityEngine;
using UnityEngine.Events;

public class DeathAnimationNotifier : MonoBehaviour
{
    public UnityEvent m_deathEvent = default;

    public void DeathNotification()
    {
        m_deathEvent.Invoke();
    }
}
