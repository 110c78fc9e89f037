/*
 * Chooses which tracked transform serves as the main pointer when controllers are used to play. It
 * also sets the patient usage mode whenever the patient manager communication initializes. The
 * pick goes by distance to the main camera, and any tracker takes precedence over the two hand
 * controllers. A trigger press on either hand overrides the pick while no tracker is in use. In
 * controller mode, each frame also sends all-zero modifiers to MotionVR_Manager once it is ready.
 */
using UnityEngine;
using Valve.VR;
using Virtualis.Device.Platform;
using Virtualis.Device.Platform.Internal;
using Virtualis.Device.Tracker;

public class ControllerManager : MonoBehaviour
{
    private static ControllerManager _instance;

    public static ControllerManager Instance { get { return _instance; } }

    [SerializeField] Transform m_leftController = default;
    [SerializeField] Transform m_rightController = default;

    [SerializeField] private TrackerManager m_trackerManager = default;
    /// <summary>
    /// True when the main pointer is a tracker, which disables the trigger overrides in Update.
    /// </summary>
    public bool isTracker = default;

    private Transform m_transformMainController = default;

    [SerializeField] SteamVR_Input_Sources m_leftHandSource = default;
    [SerializeField] SteamVR_Input_Sources m_rightHandSource = default;

    [SerializeField] SteamVR_Action_Boolean m_triggerClick = default;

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
        // The usage mode is recomputed each time OnInitialization fires.
        Virtualis.PatientManager.Communication.OnInitialization.AddListener(() => RefreshUseStatic());
    }

    void Update()
    {
        if (Variables.Instance.m_useControllerToPlay)
        {
            // Chosen by distance only while none is chosen, so a trigger choice stays until the C
            // key chooses again.
            if (m_transformMainController == null)
            {
                RefreshMainController();
            }
            if (m_triggerClick.GetStateDown(m_rightHandSource)&& !isTracker)
            {
                m_transformMainController = m_rightController;
            }
            if (m_triggerClick.GetStateDown(m_leftHandSource) && !isTracker)
            {
                m_transformMainController = m_leftController;
            }

            if (MotionVR_Manager.IsReady())
            {
                // Sent on every frame of controller play, with all three values zero.
                MotionVR_Manager.SendModifiers(new LogicalModifiers(0, 0, 0));
            }
        }
    }

    public Transform GetMainControllerTransform()
    {
        return m_transformMainController;
    }

    public void RefreshMainController()
    {
        if (Variables.Instance.m_useControllerToPlay)
        {
            isTracker = false;
            // The controller nearer the camera wins; when the distances are equal, the right
            // controller is chosen.
            m_transformMainController = ((Camera.main.transform.position - m_leftController.transform.position).magnitude
                                                            < (Camera.main.transform.position - m_rightController.transform.position).magnitude) ?
                                                                m_leftController : m_rightController;
            // Trackers replace the controller pick. Tracker 0 is taken first, and a later tracker
            // replaces it only when strictly nearer the camera, so ties keep the lower index.
            if (TrackerManager.Count > 0)
            {
                isTracker = true;
                m_transformMainController = TrackerManager.GetTracker(0).transform;
                if(TrackerManager.Count == 1) { return; }
                for (int i = 1; i < TrackerManager.Count; i++)
                {
                    if ((Camera.main.transform.position - m_transformMainController.position).magnitude >
                        (Camera.main.transform.position - TrackerManager.GetTracker((uint)i).transform.position).magnitude)
                    {
                        m_transformMainController = TrackerManager.GetTracker((uint)i).transform;
                    }
                }
            }
        }
    }

    public void RefreshUseStatic()
    {
        Virtualis.Tools.Projects.GetProject().PackageData.staticVR_usage =
            Variables.Instance.m_useControllerToPlay ? Usage.SECOND_PATIENT : Usage.MAIN_PATIENT;
        if (!Variables.Instance.m_useControllerToPlay)
        {
            StaticVR_Manager.CurrentForcePlateDevice.Activate();
        }
    }
}
