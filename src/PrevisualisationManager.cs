/*
 * Builds a preview of the card layout. It asks SpawnManager for fresh spawn points, shuffles them,
 * and instantiates two preview cards per pair at consecutive shuffled points, recording their
 * positions. Refresh requests are debounced: NotifyRefreshRequest arms a 0.3 second countdown that
 * Update runs down before rebuilding once, so several quick requests cause a single rebuild.
 * Because the flag starts true and the timer starts at zero, the first Update also rebuilds. Later
 * instances destroy their own component in Awake.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using LorreNix.Core.Extensions;

public class PrevisualisationManager : MonoBehaviour
{
    List<Vector3> m_listSpawns = new List<Vector3>();
    List<GameObject> m_cardList = new List<GameObject>();

    List<Vector3> m_listCardPosition = new List<Vector3>();

    bool m_needRespawn = true;

    float m_scaleCard = 1f;

    private static PrevisualisationManager _instance;

    // To "allume" / "eteindre" a l'instanciation
    GameObject m_currentCardCreating;
        
    [SerializeField] private GameObject m_previsualisationCardPrefab;
    [SerializeField] private Transform m_previsualisationCardParent;

    public static PrevisualisationManager Instance { get { return _instance; } }

    /// <summary>
    /// Returns a copy, so callers cannot alter the recorded card positions.
    /// </summary>
    public List<Vector3> ListCardPosition => new List<Vector3>(m_listCardPosition);

    public float ScaleCard => m_scaleCard;

    private float m_timeBeforeRespawn;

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

    private void Update()
    {
        if (m_needRespawn)
        {
            // Checked before decrementing, so the rebuild happens on the first frame that finds
            // the countdown at zero or below.
            if (m_timeBeforeRespawn <= 0)
            {
                m_needRespawn = false;
                RefreshPrevisualisation();
            }
            else
            {
                m_timeBeforeRespawn -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Clear all previous previsualisation AND create the new ones
    /// </summary>
    public void RefreshPrevisualisation()
    {
        // Need to destroy existing one
        DestroyCurrentPrevisualisation();

        // Create the new one
        SpawnPrevisualisationCard();
    }

    /// <summary>
    /// Destroy all created Previsualisation card.
    /// </summary>
    private void DestroyCurrentPrevisualisation()
    {
        // Only the GameObjects are destroyed here; the list itself is replaced by a new one when
        // cards are spawned.
        foreach (var card in m_cardList)
        {
            Destroy(card);
        }
    }

    private void SpawnPrevisualisationCard()
    {
        // Spawn points are regenerated first so they reflect the current card size and play mode
        // before they are read.
        SpawnManager.Instance.CreateSpawnPoint();

        m_scaleCard = Variables.Instance.m_tailleCartes;

        // SpawnPoints hands out a copy, so the shuffle below leaves SpawnManager's own list in
        // order.
        m_listSpawns = SpawnManager.Instance.SpawnPoints;

        // The pair count is capped by how many pairs the spawn points hold, which keeps indices
        // 2*i+j inside the list. With 5 points, at most 2 pairs are placed, using indices 0 to 3.
        int maxPaire = Mathf.Clamp(Variables.Instance.m_nbPaires, 0, SpawnManager.Instance.NbPossibleMaxPaire);

        m_listSpawns.Shuffle();

        m_cardList = new List<GameObject>();
        m_listCardPosition = new List<Vector3>();

        for (int i = 0; i < maxPaire; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                m_currentCardCreating = Instantiate(m_previsualisationCardPrefab, m_previsualisationCardParent);
                // Pair i takes shuffled points 2i and 2i+1, so the two cards of a pair land at
                // random but distinct places.
                m_currentCardCreating.GetComponent<BasicCardScript>().SetPosition(m_listSpawns[2 * i + j]);
                m_currentCardCreating.GetComponent<BasicCardScript>().SetScaleFromVariable();
                m_cardList.Add(m_currentCardCreating);

                m_listCardPosition.Add(m_listSpawns[2 * i + j]);
            }
        }
    }

    /// <summary>
    /// Call to ask for refresh
    /// </summary>
    public void NotifyRefreshRequest()
    {
        m_needRespawn = true;
        m_timeBeforeRespawn = 0.3f;
    }
}
