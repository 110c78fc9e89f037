// Stand-in for SteamVR input (Valve.VR): the host presses a hand's trigger for one frame, and the
// recenter component moves its rig under the head. Not SteamVR's code.
using System.Collections.Generic;
using UnityEngine;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources
    {
        Any,
        LeftHand,
        RightHand,
    }

    public class SteamVR_Action_Boolean
    {
        readonly Dictionary<SteamVR_Input_Sources, int> m_pressedFrame = new Dictionary<SteamVR_Input_Sources, int>();

        /// <summary>
        /// For the host: that hand's button goes down in the next frame.
        /// </summary>
        public void Press(SteamVR_Input_Sources hand)
        {
            m_pressedFrame[hand] = Time.frameCount + 1;
        }

        public bool GetStateDown(SteamVR_Input_Sources inputSource)
        {
            if (inputSource == SteamVR_Input_Sources.Any)
            {
                return GetStateDown(SteamVR_Input_Sources.LeftHand) || GetStateDown(SteamVR_Input_Sources.RightHand);
            }
            return m_pressedFrame.TryGetValue(inputSource, out int frame) && frame == Time.frameCount;
        }
    }

    /// <summary>
    /// Moves its rig on the floor so that the head (the camera below it) stands over the rig's
    /// place.
    /// </summary>
    public class SteamVR_Recenter : MonoBehaviour
    {
        public void Recenter()
        {
            Vector3 offset = GetComponentInChildren<Camera>().transform.position - transform.position;
            transform.position -= new Vector3(offset.x, 0, offset.z);
        }
    }
}
