/*
 * Moves the target cursor that the player steers, using either the static platform's centre of
 * pressure or a controller ray. In static mode each axis of the centre of pressure becomes an
 * angle, which is scaled against the theoretical maximum capability into an offset within the game
 * area radius. The last positions are then blended with a weighted average that favours recent
 * frames. In controller mode a ray from the main controller is cast onto the game area plane and
 * drawn with a line renderer. For trackers, the ray is bent between the controller's up and
 * forward axes. Update picks the mode from Variables each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UserCenterSpace;

public class TargetScript : MonoBehaviour
{
    [SerializeField] private float m_offsetAngleX;
    [SerializeField] private float m_offsetAngleY = 2.4f;

    [SerializeField] private float m_offsetProfondeur = -0.7f;

    private Vector3 m_position;

    List<Vector3> m_listPreviousPos = new List<Vector3>();

    [SerializeField] private int m_nbPositionRetenue = 10;

    [SerializeField] Renderer m_renderer;
    [SerializeField] LineRenderer m_lineRenderer;

    static TargetScript _instance;
    public static TargetScript Instance { get { return _instance; } }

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

    void Update()
    {
        if (Variables.Instance.m_useControllerToPlay)
        {
            UpdatePositionWithController();
        }
        else
        {
            UpdatePositionWithStatic();
        }
    }

    void UpdatePositionWithStatic()
    {
        m_position = GameplayVariables.m_gameAreaCenter + Vector3.forward * m_offsetProfondeur;
        if (Virtualis.Device.Platform.StaticVR.IsReady())
        {
            // Takes the angle plus its calibration offset, divides by the theoretical maximum and
            // multiplies by the radius. With radius 1, maximum 10 and angle plus offset 5, x moves
            // by 0.5; the result is clamped to plus or minus the radius.
            m_position.x += Mathf.Clamp(
                GameplayVariables.m_gameAreaRadius * (GetAngle(Virtualis.Device.Platform.StaticVR.GetRealCoP().x) + m_offsetAngleX) / Variables.Instance.TheoryMaxOfMaxCapability, -GameplayVariables.m_gameAreaRadius, GameplayVariables.m_gameAreaRadius);
            m_position.y += Mathf.Clamp(GameplayVariables.m_gameAreaRadius * (GetAngle(Virtualis.Device.Platform.StaticVR.GetRealCoP().y) + m_offsetAngleY) /  Variables.Instance.TheoryMaxOfMaxCapability, -GameplayVariables.m_gameAreaRadius, GameplayVariables.m_gameAreaRadius);
        }

        m_listPreviousPos.Add(m_position);

        if (m_listPreviousPos.Count > m_nbPositionRetenue)
        {
            // Keeps only the last m_nbPositionRetenue positions.
            m_listPreviousPos.RemoveAt(0);
        }

        if (m_listPreviousPos.Count >= 0)
        {
            m_position = Vector3.zero;
            for (int i = 0; i < m_listPreviousPos.Count; i++)
            {
                // Weight i+1 gives the newest position the largest weight. Dividing by n(n+1)/2,
                // the sum of the weights, turns it into an average: three positions weigh 1, 2 and
                // 3 over 6.
                m_position += m_listPreviousPos[i] * (i + 1);
            }
            m_position /= (m_listPreviousPos.Count * (m_listPreviousPos.Count + 1) / 2);
        }

        m_lineRenderer.enabled = false;

        transform.position = m_position;
    }


    void UpdatePositionWithController()
    { 
        if (ControllerManager.Instance.GetMainControllerTransform() != null)
        {
            // For trackers, an angle of 0 aims along the tracker's up axis and 90 along its
            // forward axis.
            Vector3 rayDirection = (ControllerManager.Instance.isTracker) ? Vector3.Lerp(ControllerManager.Instance.GetMainControllerTransform().up, ControllerManager.Instance.GetMainControllerTransform().forward, Variables.Instance.m_angleRayonTracker / 90f) : ControllerManager.Instance.GetMainControllerTransform().forward;

            Ray ray = new Ray(ControllerManager.Instance.GetMainControllerTransform().position, rayDirection );
            // Plane with a Z normal passing through the game area centre.
            Plane plane = new Plane(new Vector3(0, 0, 1), GameplayVariables.m_gameAreaCenter);

            float result;

            if (plane.Raycast(ray, out result))
            {
                m_lineRenderer.enabled = true;
                // The hit point is shifted along Z by the depth offset, as in static mode.
                transform.position = ray.direction * result + ray.origin + Vector3.forward * m_offsetProfondeur;
                m_lineRenderer.SetPosition(0, ray.origin + ray.direction * 0.1f);
                m_lineRenderer.SetPosition(1, transform.position);
            }
            else
            {
                m_lineRenderer.enabled = false;
                // Without a hit, the target is parked far along Z and the ray is hidden.
                transform.position = new Vector3(0, 0, 100);
            }
        }
    }

    float GetAngle(float deplacement)
    {
        if (Variables.Instance.m_taillePatient == 0)
        {

            Debug.LogError("Erreur : Taille nulle");
            return 0;
        }
        // Converts a displacement into an angle in degrees, as the arcsine of the displacement
        // over 0.5527 times the patient height. A ratio beyond plus or minus 1 makes Asin return
        // NaN.
        return Mathf.Asin(deplacement / (0.5527f * Variables.Instance.m_taillePatient)) * 180 / Mathf.PI;
    }

    public Bounds GetBounds()
    {
        return m_renderer.bounds;
    }
}
