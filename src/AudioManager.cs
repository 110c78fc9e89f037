/*
 * Plays the game's one-shot sounds through one scene-wide instance: the first AudioManager to wake
 * becomes Instance. Card flips use their own source with a random pitch.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    public static AudioManager Instance { get { return _instance; } }

    [SerializeField] private AudioSource m_AudioSource;
    [SerializeField] private AudioSource m_AudioSourceFlip;
    [SerializeField] private AudioClip m_AudioClipFlipCard;
    [SerializeField] private AudioClip m_AudioClipMatchPair;
    [SerializeField] private AudioClip m_AudioClipEndExercise;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Destroy(this) removes only this duplicate component and leaves its GameObject alive.
            Destroy(this);
        }
    }

    public void PlaySoundEndExercise()
    {
        m_AudioSource.PlayOneShot(m_AudioClipEndExercise);
    }

    public void PlaySoundMatchPair()
    {
        m_AudioSource.PlayOneShot(m_AudioClipMatchPair);
    }

    public void PlaySoundFlipCard()
    {
        // The pitch sits on a separate flip source, so match and end sounds keep their normal
        // pitch.
        m_AudioSourceFlip.pitch = Random.Range(0.7f, 1.3f);
        m_AudioSourceFlip.PlayOneShot(m_AudioClipFlipCard);
    }
}
