using UnityEngine;
using Valve.VR;

public class InputManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The C key asks the controller manager to choose the main controller again.
        if (Input.GetKeyDown(KeyCode.C))
        {
            ControllerManager.Instance.RefreshMainController();
        }
    }
}
