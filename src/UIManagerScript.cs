/*
 * Each frame shows or hides four groups of parameter objects according to the play mode. The
 * static-platform group is shown when the controller is not used, and the other three when it is.
 * Those are split by whether the main controller is a tracker, so the tracker and controller
 * groups are never active together.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManagerScript : MonoBehaviour
{
    [SerializeField] private List<GameObject> lParameterWithStatic;
    [SerializeField] private List<GameObject> lParameterWithoutStatic;
    [SerializeField] private List<GameObject> lParameterWithTracker;
    [SerializeField] private List<GameObject> lParameterWithController;

    private void Update()
    {
        foreach (var o in lParameterWithStatic) {
            o.SetActive(!Variables.Instance.m_useControllerToPlay);
        }

        foreach (var o in lParameterWithoutStatic)
        {
            o.SetActive(Variables.Instance.m_useControllerToPlay);
        }

        foreach (var o in lParameterWithTracker)
        {
            // ControllerManager is read only in controller mode, because && stops at a false left
            // side.
            o.SetActive(Variables.Instance.m_useControllerToPlay && ControllerManager.Instance.isTracker);
        }

        foreach (var o in lParameterWithController)
        {
            o.SetActive(Variables.Instance.m_useControllerToPlay && !ControllerManager.Instance.isTracker);
        }
    }
}
