/*
 * Computes a grid of card spawn points around the game area centre and exposes how many pairs they
 * can hold. The grid pitch is the reference card's bounds plus a small gap, measured after the
 * current card scale is applied. In static-platform mode only cells inside the reachable ellipse
 * at their angle are kept; controller mode keeps the whole rectangular grid. The grid is rebuilt
 * at Start, whenever the controller mode setting flips, and after a debounced 0.3 second refresh
 * request. Other scripts also call CreateSpawnPoint directly before reading the copied point list.
 */
using System.Collections.Generic;
using UnityEngine;
using LorreNix.Core.Extensions;

public class SpawnManager : MonoBehaviour
{
    private List<Vector3> m_listSpawns = new List<Vector3>();

    private bool m_needRespawn = true;

    private static SpawnManager _instance;

    public static SpawnManager Instance { get { return _instance; } }

    /// <summary>
    /// Returns a copy, so callers may reorder it without affecting the grid.
    /// </summary>
    public List<Vector3> SpawnPoints => new List<Vector3>(m_listSpawns);

    [SerializeField] private CardScript m_carteReference;

    // Debug values
    private int quantificationX;

    private int quantificationY;

    private int nbPossibleMaxPaire;

    public int NbPossibleMaxPaire => nbPossibleMaxPaire;

    private const float m_carteSpawnDelta = 0.05f;

    private float m_timeBeforeRespawn;

    private bool lastFrameWasController;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        foreach (var pos in m_listSpawns)
        {
            Gizmos.DrawSphere(pos, m_carteSpawnDelta);
        }
    }

    private void Start()
    {
        CreateSpawnPoint();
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

    private void Update()
    {
        // Comparing against the previous frame's mode rebuilds once per switch rather than every
        // frame.
        if (lastFrameWasController != Variables.Instance.m_useControllerToPlay)
        {
            CreateSpawnPoint();
        }
        lastFrameWasController = Variables.Instance.m_useControllerToPlay;

        if (m_needRespawn)
        {
            // This is a strict comparison, so the initial zero timer is decremented once before
            // the first rebuild triggered here.
            if (m_timeBeforeRespawn < 0f)
            {
                m_needRespawn = false;
                CreateSpawnPoint();
            }
            else
            {
                m_timeBeforeRespawn -= Time.deltaTime;
            }
        }
    }

    public void NotifyRefreshRequest()
    {
        m_needRespawn = true;
        m_timeBeforeRespawn = 0.3f;
    }

    public void CreateSpawnPoint()
    {
        m_carteReference.SetScaleFromVariable();

        m_listSpawns = new List<Vector3>();

        Vector2 offset;

        Bounds spriteBounds = m_carteReference.GetBound();

        float deltaX = spriteBounds.max.x - spriteBounds.min.x + m_carteSpawnDelta;
        float deltaY = spriteBounds.max.y - spriteBounds.min.y + m_carteSpawnDelta;

        // Counts cells per half-axis that fit in the radius. A radius of 1 with a 0.3 pitch gives
        // 3, so i runs from -3 to 2 and cell centres fall at -2.5 to 2.5 pitches, symmetric about
        // the centre.
        quantificationX = Mathf.FloorToInt(GameplayVariables.m_gameAreaRadius / deltaX);
        quantificationY = Mathf.FloorToInt(GameplayVariables.m_gameAreaRadius / deltaY);

        for (int i = -quantificationX; i < quantificationX; i++)
        {
            for (int j = -quantificationY; j < quantificationY; j++)
            {
                float xValue = (i + 0.5f) * deltaX;
                float yValue = (j + 0.5f) * deltaY;

                offset = new Vector2(xValue, yValue);

                // The cell's angle, floored to whole degrees, selects the reachable ellipse point.
                // The cell is kept if its distance is under that reach scaled by the radius.
                if (offset.magnitude < EllipseManager.GetMaxReachableAt2(Mathf.FloorToInt(GetAngleFromLocalCoordonates(offset.x, offset.y) * Mathf.Rad2Deg)).magnitude * GameplayVariables.m_gameAreaRadius 
                    || Variables.Instance.m_useControllerToPlay)
                {
                    // Cells lie in the XY plane at the depth of the game area centre.
                    m_listSpawns.Add(GameplayVariables.m_gameAreaCenter + Vector3.up * offset.y + Vector3.right * offset.x);
                }
            }
        }

        // Debug
        nbPossibleMaxPaire = Mathf.FloorToInt(m_listSpawns.Count / 2f);
        // When no pair fits, two points half a pitch either side of the centre are added, so at
        // least one pair can always be placed.
        if (nbPossibleMaxPaire == 0)
        {
            m_listSpawns.Add(GameplayVariables.m_gameAreaCenter - Vector3.right * deltaX / 2f);
            m_listSpawns.Add(GameplayVariables.m_gameAreaCenter + Vector3.right * deltaX / 2f);

            nbPossibleMaxPaire = 1;
        }
    }

    private float GetAngleFromLocalCoordonates(float x, float y)
    {
        return Mathf.Atan2(y, x);
    }
}
