/*
 * Animates a pairs-game card. Reveal and Hide lift it, turn it 180° about y or back, and set it
 * down again. Disapear grows, spins and shrinks a found card, with particles fired midway. Appear
 * grows the card in after a delay. Reveal, Hide and Appear share one tracked coroutine, so a new
 * call stops the previous one, but Disapear is not tracked. Each animation chains Animation steps
 * that feed progress from 0 to 1 into a curve, relative to initPos. The overlap tests compare the
 * background renderer's bounds in x and y only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardScript : BasicCardScript
{
    [SerializeField] Renderer m_symbolMaterial = default;
    [SerializeField] Renderer m_symbolMaterialbis = default;
    [SerializeField] Renderer m_cardBackground = default;

    private ParticleSystem m_ParticleSystem;
    private Bounds m_bounds;
    private const float m_spawnMargin = 0.1f;

    [SerializeField] private AnimationCurve m_animation;
    [SerializeField] private AnimationCurve m_animationAppear;

    public bool m_isTurned;

    /// <summary>
    /// Stays -1 until IdPaire is set.
    /// </summary>
    private int m_idPaire = -1;

    public int IdPaire
    {
        get { return m_idPaire; }
        set { m_idPaire = value; }
    }
    [Header("Sounds")]
    [SerializeField] AudioSource m_audioSource = default;
    [SerializeField] AudioClip m_flipSound = default;
    [SerializeField] AudioClip m_disapearSound = default;


    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();

        // m_bounds is cached once here, while the overlap tests below read the live renderer
        // bounds.
        m_bounds = m_cardBackground.bounds;
    }

    Coroutine m_coroutine;

    public void Reveal()
    {
        m_isTurned = true;
        // Stopping the previous tracked coroutine keeps two animations from writing the transform
        // at the same time.
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
        m_coroutine = StartCoroutine(ShowCard());
    }

    public void Hide()
    {
        m_isTurned = false;
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
        m_coroutine = StartCoroutine(HideCard());
    }

    public void Disapear()
    {
        // cardFound is set before the animation runs, so CardFound is already true while the card
        // is still visible.
        cardFound = true;
        StartCoroutine(DisapearCard());
    }

    public void Appear(float delay)
    {
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
        m_coroutine = StartCoroutine(AppearCard(delay));
    }

    public void GenerateDeathParticles()
    {
        m_ParticleSystem.Play();
    }

    public void SetSymbol(Material symbolMaterial)
    {
        m_symbolMaterial.material = symbolMaterial;
        m_symbolMaterialbis.material = symbolMaterial;
    }

    public bool IsInFrontOfCard(float x, float y, float w, float h)
    {
        return CollisionCarreCarre(m_cardBackground.bounds.min.x, m_cardBackground.bounds.min.y, m_cardBackground.bounds.size.x, m_cardBackground.bounds.size.y, x, y, w, h);
    }

    public bool IsInFrontOfCard(Bounds bound)
    {
        return CollisionCarreCarre(m_cardBackground.bounds.min.x, m_cardBackground.bounds.min.y, m_cardBackground.bounds.size.x, m_cardBackground.bounds.size.y, bound.min.x, bound.min.y, bound.size.x, bound.size.y);
    }

    public bool IsInSpawnArea(Bounds bound)
    {
        // The margin is split over both sides: each edge moves out by 0.05, which adds 0.1 to the
        // total width and height.
        return CollisionCarreCarre(m_cardBackground.bounds.min.x - m_spawnMargin / 2.0f, m_cardBackground.bounds.min.y - m_spawnMargin / 2.0f, m_cardBackground.bounds.size.x + m_spawnMargin,
            m_cardBackground.bounds.size.y + m_spawnMargin, bound.min.x, bound.min.y, bound.size.x, bound.size.y);
    }

    bool CollisionCarreCarre(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
    {
        // Boxes that only touch count as not overlapping because the tests use >= and <=, so x
        // ranges [0,1] and [1,2] return false.
        if (x2 >= x1 + w1 || x2 + w2 <= x1 || y2 >= y1 + h1 || y2 + h2 <= y1)
        {
            return false;
        }
        return true;
    }

    public Bounds GetBound()
    {
        return m_cardBackground.bounds;
    }

    public void SetCardPosition(Vector3 newPos)
    {
        SetPosition(newPos);
    }


    /// <summary>
    /// The callback receives exactly 0 first and 1 last, so end poses are exact. In between,
    /// time/duration can exceed 1 on the last frame, for example 0.33/0.3 ≈ 1.1.
    /// </summary>
    IEnumerator Animation(float duration, System.Action<float> callback)
    {
        var time = 0f;
        callback(0);
        while (time < duration)
        {
            time += Time.deltaTime;
            callback(time / duration);
            // Resumes once per frame, so progress grows by Time.deltaTime on each step.
            yield return new WaitForEndOfFrame();
        }

        callback(1);
    }


    IEnumerator ShowCard()
    {

        Vector3 endPos = initPos;
        // Lifts 0.5 toward negative z, turns 180° about y in 0.4 s, then returns to initPos, for 1
        // s in total.
        endPos.z -= 0.5f;

        yield return Animation(0.3f, (delta) =>
        {
            transform.position = Vector3.Lerp(initPos, endPos, m_animation.Evaluate(delta));
        });

        AudioManager.Instance.PlaySoundFlipCard();

        yield return Animation(0.4f, (delta) =>
        {
            transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0, 180, 0), m_animation.Evaluate(delta));
        });

        yield return Animation(0.3f, (delta) =>
        {
            transform.position = Vector3.Lerp(endPos, initPos, m_animation.Evaluate(delta));
        });
    }


    IEnumerator AppearCard(float delay)
    {
        // Starts 0.14 below initPos at zero scale, so it stays invisible through the delay; after
        // the delay it snaps to the Variables size.
        transform.position = initPos - Vector3.up * 0.14f;
        transform.localScale = Vector3.zero;

        // The realtime wait ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);

        SetScaleFromVariable();

        yield return Animation(2.0f, (delta) =>
        {
            // Each frame lerps from the current position rather than the start, so the curve's
            // effect compounds and the card eases in faster. It lands on initPos only if the curve
            // evaluates to 1 at progress 1.
            transform.position = Vector3.Lerp(transform.position, initPos, m_animationAppear.Evaluate(delta));
        });
    }


    IEnumerator HideCard()
    {
        Vector3 endPos = initPos;
        endPos.z -= 0.5f;


        yield return Animation(0.3f, (delta) =>
        {
            transform.position = Vector3.Lerp(initPos, endPos, m_animation.Evaluate(delta));
        });

        AudioManager.Instance.PlaySoundFlipCard();

        yield return Animation(0.4f, (delta) =>
        {
            // While the patient solution is shown, both ends are 180°, so the card keeps its
            // revealed rotation; otherwise it turns back to 0.
            transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 180, 0), ExerciceManager.Instance.ShowingPatientSolution ? new Vector3(0, 180, 0) : Vector3.zero, m_animation.Evaluate(delta));
        });

        yield return Animation(0.3f, (delta) =>
        {
            transform.position = Vector3.Lerp(endPos, initPos, m_animation.Evaluate(delta));
        });
    }

    IEnumerator DisapearCard()
    {
        // Scale path: grow to 1.15×, halve while spinning one full turn about z, then shrink to
        // zero during a second turn. Starting from 0.6, that gives 0.69, then 0.345, then 0.
        Vector3 initSize = transform.localScale;

        yield return Animation(0.3f, (delta) =>
        {
            transform.localScale = Vector3.Lerp(initSize, initSize * 1.15f, m_animation.Evaluate(delta));
        });

        AudioManager.Instance.PlaySoundFlipCard();
        AudioManager.Instance.PlaySoundMatchPair();

        yield return Animation(0.35f, (delta) =>
        {
            transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 180, 0), new Vector3(0, 180, 360), m_animation.Evaluate(delta));
            transform.localScale = Vector3.Lerp(initSize * 1.15f, (initSize * 1.15f) / 2.0f, m_animation.Evaluate(delta));
        });

        GenerateDeathParticles();

        yield return Animation(0.35f, (delta) =>
        {
            transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 180, 360), new Vector3(0, 180, 720), m_animation.Evaluate(delta));
            transform.localScale = Vector3.Lerp((initSize * 1.15f) / 2.0f, Vector3.zero, m_animation.Evaluate(delta));
        });
    }
}
