/*
 * Holds shared game-area constants and exposes the first awakened instance as a singleton; any
 * later instance destroys its own component in Awake.
 */
using UnityEngine;

public class GameplayVariables : MonoBehaviour
{
    //Center en altitude de position zero du chariot.
    public static Vector3 m_gameAreaCenter = new Vector3(0.0f, 2.35f, 6.7f);
    public const float m_gameAreaRadius = 2.0f;

    static GameplayVariables _instance = null;


    public static GameplayVariables Instance { get => _instance; }

    void Awake()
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

 
}
