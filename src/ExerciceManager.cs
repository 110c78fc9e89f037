/*
 * Runs a VR memory game of face-down card pairs. SetupNewGame rebuilds a round: old cards are
 * destroyed, new ones spawn at PrevisualisationManager positions with staggered appear delays,
 * then each pair gets a shuffled symbol material and colour. While not paused and input is
 * allowed, Update finds the unturned card in front of the target bounds and turns it after a hold
 * time or on a trigger press. RetourneCarte scores pairs of turned cards, and once none remain
 * m_isRespawning holds Update until SequenceFin ends and the next Update starts a new round.
 */
using System.Collections;
using System.Collections.Generic;
using Valve.VR;
using UnityEngine;
using Virtualis.Tools;
using Virtualis.Device.Platform;

public class ExerciceManager : MonoBehaviour
{
    static ExerciceManager _instance;
    TimeManager m_timeManager;

    [SerializeField]
    List<Material> m_listSymbols;
    [SerializeField]
    List<Color> m_listPossibleSymbolColor;
    [SerializeField]
    GameObject m_cardPrefab;
    [SerializeField]
    Transform m_targetTransform;
    [SerializeField]
    GameObject m_spawnParent;
    GameObject m_currentCardCreating;
    [SerializeField]
    CardScript m_carteReference;

    /// <summary>
    /// Pair count of the current round, from half the spawn positions; also the number of symbols
    /// and colours used.
    /// </summary>
    int m_realNbPaires = 2;

    float m_cumulTimeShowCard = 0f;
    /// <summary>
    /// Gap in seconds between successive appear delays; each delay value is shared by two cards.
    /// </summary>
    float m_deltaTimeShowCard = 0.15f;

    List<Vector3> m_listSpawns = new List<Vector3>();

    List<float> m_listTimeAppearCard;

    bool m_showPatientSolution;

    public bool ShowingPatientSolution => m_showPatientSolution;

    [SerializeField]
    SteamVR_Input_Sources inputSource;
    [SerializeField]
    SteamVR_Action_Boolean triggerClick;
    List<CardScript> m_cardList;
    /// <summary>
    /// First card turned in the current turn; null until one is turned and again after the second
    /// is handled.
    /// </summary>
    CardScript m_carteRetourne;

    float m_cooldownReamningBeforeActive;
    const float m_timeBeforeActiveAgain = 2.0f;

    /// <summary>
    /// Starts at one so the first Update does not call SetupNewGame; reaching zero triggers a new
    /// round.
    /// </summary>
    int m_remainingPairs = 1;


    /// <summary>
    /// True from the last pair found until SequenceFin finishes; Update does nothing else
    /// meanwhile.
    /// </summary>
    bool m_isRespawning = false;


    /// <summary>
    /// Card currently targeted and being held on; null when none.
    /// </summary>
    CardScript m_cardOver;
    /// <summary>
    /// Seconds of hold left on m_cardOver, counting down from Variables.Instance.m_tempsMaintien.
    /// </summary>
    float m_tempsMaintienRestant;

    Bounds m_targetBounds;

    [SerializeField]
    UITempsMaintienScript m_imageTempsMantien;

    /// <summary>
    /// Keeps the first instance as the singleton; a later one destroys only this component, not its
    /// GameObject.
    /// </summary>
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
        m_gameplayVariables = GameplayVariables.Instance;
    }

    public static ExerciceManager Instance
    {
        get { return _instance; }
    }

    void Start()
    {
        m_cardList = new List<CardScript>();
        m_timeManager = TimeManager.Instance;
        StartCoroutine(Recenter());
    }

    /// <summary>
    /// Waits 1.5 s of real time, then recenters; any exception, such as no main camera or no
    /// SteamVR_Recenter, is swallowed.
    /// </summary>
    private IEnumerator Recenter()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        try
        {
            Camera.main.GetComponentInParent<SteamVR_Recenter>().Recenter();
        }catch(System.Exception)
        {
        }
        
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;

        foreach (Vector3 p in m_listSpawns)
        {
            Gizmos.DrawSphere(p, 0.1f);
        }
    }

    void Update()
    {
        m_carteReference.SetScaleFromVariable();
        if (m_isRespawning)
            return;


        if(m_remainingPairs <= 0)
        {
            SetupNewGame();
            return;
        }

        // Input is handled only when StaticVR.GetWeight() exceeds 2.0 or controller play is
        // enabled; the cooldown also freezes while TimeManager is paused.
        if(StaticVR.GetWeight() > 2.0f || Variables.Instance.m_useControllerToPlay)
        {
            
            //Attente entre chaque temps d'attente ou pause pour l'evaluateur
            if (m_timeManager.IsPause == false)
            {
                //Attente
                if (m_cooldownReamningBeforeActive > 0)
                {
                    m_cooldownReamningBeforeActive -= Time.deltaTime;
                    return;
                }

                //Ajustement du bounds
                m_targetBounds = TargetScript.Instance.GetBounds();
            

                //Verification que la carte pour laquelle une action doit etre prise est toujours valide
                if (m_cardOver != null && m_cardOver.m_isTurned == false && m_cardOver.IsInFrontOfCard(m_targetBounds.min.x
                    ,                                                                       m_targetBounds.min.y
                    ,                                                                       m_targetBounds.size.x
                    ,                                                                       m_targetBounds.size.y))
                {
                    // Turns the card once the hold has run out or on a trigger press. Example: a 2
                    // s hold at 0.5 s per frame reaches 0 on the fourth frame and turns on the
                    // fifth.
                    if(m_tempsMaintienRestant <= 0 || triggerClick.GetStateDown(inputSource))
                    {
                        RetourneCarte(m_cardOver);
                        m_cardOver = null;
                            return;
                    }
                    else
                    {
                        m_tempsMaintienRestant  = m_tempsMaintienRestant - Time.deltaTime;
                        return;
                    }
                }
                else if(m_cardOver != null)
                {
                    // The held card is dropped once it leaves the target or is turned, and the
                    // scan below may pick another card in the same frame.
                    if(!m_cardOver.IsInFrontOfCard(m_targetBounds.min.x
                    ,                                                                       m_targetBounds.min.y
                    ,                                                                       m_targetBounds.size.x
                    ,                                                                       m_targetBounds.size.y) || m_cardOver.m_isTurned )
                     {
                        m_cardOver = null;
                        m_tempsMaintienRestant = 0.0f;
                    }
                }

                //Verifier les cartes potentiellement retournees
                foreach (CardScript card in m_cardList)
                {
                    // Takes the first match in m_cardList order, which InitCards shuffles, and
                    // starts its hold time.
                    if (card.IsInFrontOfCard(m_targetBounds.min.x
                        , m_targetBounds.min.y
                        , m_targetBounds.size.x
                        , m_targetBounds.size.y) && card.m_isTurned == false)
                    {
                        m_cardOver = card;
                        m_tempsMaintienRestant = Variables.Instance.m_tempsMaintien;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays confetti and the end sound after 1 s, stops them 3.5 s later, and clears
    /// m_isRespawning; with m_remainingPairs at zero the next Update then calls SetupNewGame.
    /// </summary>
    private IEnumerator SequenceFin()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        m_effectConfetti.Play();
        AudioManager.Instance.PlaySoundEndExercise();
        yield return new WaitForSecondsRealtime(3.5f);
        m_isRespawning = false;
        m_effectConfetti.Stop();
    }

    public void InitGame()
    {
        // Zeroing first means that if Spawn finds no positions, Update keeps calling SetupNewGame
        // each frame until it can.
        m_remainingPairs = 0;
        SetupNewGame();
    }

    public void SetupNewGame()
    {
        // Order matters: old cards are destroyed before Spawn replaces m_cardList, InitCards needs
        // the new list, and SetupStats sizes its flags to it.
        DestroyCards();
        Spawn();
        InitCards();
        SetupStats();
        PrevisualisationManager.Instance.RefreshPrevisualisation();
    }

    void Spawn()
    {
        List<Vector3> cartePosition = PrevisualisationManager.Instance.ListCardPosition;
        float scale = PrevisualisationManager.Instance.ScaleCard;
        // Integer division already floors: seven positions give three pairs and the seventh
        // position stays empty.
        m_realNbPaires = Mathf.FloorToInt(cartePosition.Count / 2);
        

        if (cartePosition == null || m_realNbPaires <= 0 || cartePosition.Count <= 0)
            return;

        //Faire apparaitre a l'endroit precalcule les cartes de facon correcte
        m_listTimeAppearCard = new List<float>();

        m_cumulTimeShowCard = 0.0f;
        // Builds two copies of each delay, e.g. three pairs give 0, 0, 0.15, 0.15, 0.3, 0.3
        // seconds, then shuffles them.
        for (int i = 0; i < m_realNbPaires; ++i)
        {
            m_listTimeAppearCard.Add(m_cumulTimeShowCard);
            m_listTimeAppearCard.Add(m_cumulTimeShowCard);
            m_cumulTimeShowCard = m_cumulTimeShowCard + m_deltaTimeShowCard;
        }
        m_listTimeAppearCard.Shuffle();

        // Positions are shuffled so cards land in random slots; cards 2k and 2k+1 here are not yet
        // pair mates, InitCards decides that.
        cartePosition.Shuffle();
        m_cardList = new List<CardScript>();
        for (int k = 0; k < m_realNbPaires; ++k)
        {
            for (int i = 0; i < 2; ++i)
            {

                m_currentCardCreating = GameObject.Instantiate(m_cardPrefab, m_spawnParent.transform);
                m_cardList.Add(m_currentCardCreating.GetComponent<CardScript>());
                m_currentCardCreating.GetComponent<CardScript>().SetScale(scale);
                m_currentCardCreating.GetComponent<CardScript>().SetCardPosition(cartePosition[2 * k + i]);
                m_currentCardCreating.GetComponent<CardScript>().Appear(m_listTimeAppearCard[2 * k + i]);
            }
        }
        m_remainingPairs = m_realNbPaires;

    }


    void InitCards()
    {
        // Pairs are assigned after shuffling the spawned cards, so pair k is cards 2k and 2k+1 of
        // the shuffled list. Requires at least m_realNbPaires symbols and colours.
        m_cardList.Shuffle();
        m_listSymbols.Shuffle();
        m_listPossibleSymbolColor.Shuffle();
        for (int k = 0; k < m_realNbPaires; ++k)
        {
            m_listSymbols[k].color = m_listPossibleSymbolColor[k];
            for (int i = 0; i < 2; ++i)
            {
                m_cardList[2 * k + i].SetSymbol(m_listSymbols[k]);
                m_cardList[2 * k + i].IdPaire = k;
            }
            
        }

    }

    void DestroyCards()
    {
        if (m_cardList == null)
            return;
        foreach (CardScript card in m_cardList)
        {
            Destroy(card.gameObject);
        }
        m_cardList.Clear();
    }


    //Stats stuffs
    List<bool> m_listCardAlreadyShow = new List<bool>();

    void SetupStats()
    {
        // One flag per card, index-aligned with m_cardList, marking cards already seen in a failed
        // pair.
        m_listCardAlreadyShow = new List<bool>();
        for (int i = 0 ; i < m_cardList.Count; ++i)
        {
            m_listCardAlreadyShow.Add(false);
        }
    }



    /// <summary>
    /// Marks the card seen on its first mismatch; a later mismatch involving the same card notifies
    /// StatisticVariable of a mistake. Skipped when no flags exist.
    /// </summary>
    void WrongPick(CardScript card)
    {
        if (m_listCardAlreadyShow.Count > 0)
        {
            if (m_listCardAlreadyShow[m_cardList.IndexOf(card)] == true)
            {
                StatisticVariable.Instance.NotifyCardShowByMistake();
                return;
            }
            m_listCardAlreadyShow[m_cardList.IndexOf(card)] = true;
        }
    }

    void ActualiserIndicateurTempsMaintien()
    {
        if (m_imageTempsMantien != null)
        {
            if (m_cardOver != null)
            {
                // Fill ratio of the hold: 1 - remaining/total, e.g. 0.5 s left of 2 s gives 0.75.
                m_imageTempsMantien.SetTempsMaintien(1 - m_tempsMaintienRestant / Variables.Instance.m_tempsMaintien);
            }
            else
            {
                m_imageTempsMantien.SetTempsMaintien(0.0f);
            }
        }
    }

    void RetourneCarte(CardScript card)
    {
        StatisticVariable.Instance.NotifyCardShow();
        if (m_carteRetourne == null)
        {
            card.Reveal();
            m_carteRetourne = card;
        }
        else
        {
            
            // The coroutine reveals the second card and resolves both visually 1.5 s later, while
            // the match is scored immediately below.
            StartCoroutine(SequenceSecondeCarteRetournee(card, m_carteRetourne));

            if (m_carteRetourne.IdPaire == card.IdPaire)
            {
                m_remainingPairs--;

                StatisticVariable.Instance.NotifyNewPairFound();
                if (m_remainingPairs <= 0)
                {
                    m_isRespawning = true;
                    StartCoroutine(SequenceFin()); 
                }
            }
            else
            {
                WrongPick(m_carteRetourne);
                WrongPick(card);
            }

            m_carteRetourne = null;
            // Blocks input for 2 s of unpaused time after every pair attempt, found or not.
            m_cooldownReamningBeforeActive = m_timeBeforeActiveAgain;
        }
        
    }

    public bool IsOver()
    {
        return m_cardOver != null;
    }

    public float GetRatioMaintien()
    {
        return 1 - m_tempsMaintienRestant / Variables.Instance.m_tempsMaintien;
    }

    public void ShowSolution()
    {
        m_showPatientSolution = true;
        foreach(CardScript card in m_cardList)
        {
            if (!card.CardFound)
            {
                card.Reveal();
            }
        }
    }

    public void HideSolution()
    {
        m_showPatientSolution = false;
        foreach (CardScript card in m_cardList)
        {
            // Found cards and the first card of an unfinished turn stay visible.
            if (!card.CardFound && card != m_carteRetourne)
            {
                card.Hide();
            }
        }
    }

    /// <summary>
    /// Reveals the second card, waits 1.5 s of real time, then removes both if they share IdPaire
    /// or turns both face down.
    /// </summary>
    IEnumerator SequenceSecondeCarteRetournee(CardScript cardOver, CardScript previousCard)
    {
        cardOver.Reveal();
        yield return new WaitForSecondsRealtime(1.5f);
        if (cardOver.IdPaire == previousCard.IdPaire)
        {
            cardOver.Disapear();
            previousCard.Disapear();
        }
        else
        {
            cardOver.Hide();
            previousCard.Hide();
        }
    }

    [SerializeField]
    List<float> m_listAngleDebug;

    [SerializeField]
    Transform m_transformBase;
    GameplayVariables m_gameplayVariables;

    [SerializeField]
    GameObject m_debugOrbPrefab;
    [SerializeField]
    UnityEngine.VFX.VisualEffect m_effectConfetti;

    [SerializeField]
    AudioSource m_audioSource;

    [SerializeField]
    AudioClip m_audioClipEndExercise;
}
