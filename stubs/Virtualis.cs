// Stand-in for the rehabilitation platform's SDK (Virtualis): the therapist's station, which
// holds the session's parameters and results and writes on standard output what it receives, and
// the patient's devices (force plate, motion platform, trackers), whose readings the host sets.
// Not the SDK's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Virtualis.PatientManager
{
    public class GPv3
    {
        internal static Dictionary<string, object> s_parameters = new Dictionary<string, object>();
        internal static Dictionary<string, object> s_results = new Dictionary<string, object>();

        /// <summary>
        /// For the host: the station's settings for the session, as the station sends them.
        /// </summary>
        public static void Load(IDictionary<string, object> parameters)
        {
            s_parameters = new Dictionary<string, object>(parameters);
            Communication.s_sentParameters = new Dictionary<string, object>(parameters);
        }

        /// <summary>
        /// The station's value, converted to T; throws for a name the station has not sent.
        /// </summary>
        public static T GetParameter<T>(string name)
        {
            if (!s_parameters.TryGetValue(name, out object value))
            {
                throw new KeyNotFoundException("The station has not sent the parameter " + name);
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static void SetParameter(string name, object value)
        {
            s_parameters[name] = value;
        }

        public static void SetResult(string name, object value)
        {
            s_results[name] = value;
        }
    }

    public class Communication
    {
        public static UnityEvent OnInitialization = new UnityEvent();
        internal static Dictionary<string, object> s_sentParameters = new Dictionary<string, object>();
        static Dictionary<string, object> s_sentResults = new Dictionary<string, object>();

        /// <summary>
        /// Sends each parameter that changed since the last send; the station writes it.
        /// </summary>
        public static void UpdateAllParameters() => Send("parameter", GPv3.s_parameters, s_sentParameters);

        public static void UpdateAllResults() => Send("result", GPv3.s_results, s_sentResults);

        static void Send(string kind, Dictionary<string, object> values, Dictionary<string, object> sent)
        {
            foreach (var pair in values.Where(p => !sent.TryGetValue(p.Key, out object old) || Text(old) != Text(p.Value)).ToList())
            {
                sent[pair.Key] = pair.Value;
                Console.WriteLine("station {0} {1} = {2}", kind, pair.Key, Text(pair.Value));
            }
        }

        static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        internal static void Reset()
        {
            OnInitialization = new UnityEvent();
            GPv3.s_parameters.Clear();
            GPv3.s_results.Clear();
            s_sentParameters.Clear();
            s_sentResults.Clear();
        }
    }

    /// <summary>
    /// Lets a script name GPv3 and Communication as PatientManager.GPv3 and
    /// PatientManager.Communication once it imports this namespace.
    /// </summary>
    public class PatientManager
    {
        public class GPv3 : global::Virtualis.PatientManager.GPv3
        {
        }

        public class Communication : global::Virtualis.PatientManager.Communication
        {
        }
    }
}

namespace Virtualis.Device.Platform
{
    public enum Usage
    {
        MAIN_PATIENT,
        SECOND_PATIENT,
    }

    /// <summary>
    /// The force plate: ready once activated; its latest reading is set by the host.
    /// </summary>
    public static class StaticVR
    {
        static Vector2 s_centerOfPressure;
        static float s_weight;

        public static void SetReading(Vector2 centerOfPressure, float weight)
        {
            s_centerOfPressure = centerOfPressure;
            s_weight = weight;
        }

        public static bool IsReady() => StaticVR_Manager.CurrentForcePlateDevice.IsActive;

        public static Vector2 GetRealCoP() => s_centerOfPressure;

        public static float GetWeight() => s_weight;

        internal static void Reset()
        {
            SetReading(Vector2.zero, 0f);
            StaticVR_Manager.CurrentForcePlateDevice = new ForcePlateDevice();
            MotionVR_Manager.SentModifiers.Clear();
            Tools.Projects.GetProject().PackageData.staticVR_usage = Usage.MAIN_PATIENT;
        }
    }

    public class ForcePlateDevice
    {
        public bool IsActive { get; private set; }

        public void Activate()
        {
            IsActive = true;
        }
    }

    public static class StaticVR_Manager
    {
        public static ForcePlateDevice CurrentForcePlateDevice { get; internal set; } = new ForcePlateDevice();
    }

    public struct LogicalModifiers
    {
        public float x;
        public float y;
        public float z;

        public LogicalModifiers(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// The motion platform: keeps the modifiers it was sent.
    /// </summary>
    public static class MotionVR_Manager
    {
        public static List<LogicalModifiers> SentModifiers { get; } = new List<LogicalModifiers>();

        public static bool IsReady() => true;

        public static void SendModifiers(LogicalModifiers modifiers)
        {
            SentModifiers.Add(modifiers);
        }
    }
}

namespace Virtualis.Tools
{
    public class PackageData
    {
        public Virtualis.Device.Platform.Usage staticVR_usage;
    }

    public class Project
    {
        public PackageData PackageData = new PackageData();
    }

    public static class Projects
    {
        static readonly Project s_project = new Project();

        public static Project GetProject() => s_project;
    }
}

namespace Virtualis.Device.Tracker
{
    /// <summary>
    /// A tracker worn by the patient; it counts while its object lives.
    /// </summary>
    public class Tracker : MonoBehaviour
    {
        void Awake()
        {
            TrackerManager.s_trackers.Add(this);
        }
    }

    public class TrackerManager : MonoBehaviour
    {
        internal static List<Tracker> s_trackers = new List<Tracker>();

        public static uint Count => (uint)s_trackers.Count(t => t);

        public static Tracker GetTracker(uint index) => s_trackers.Where(t => t).ElementAt((int)index);
    }
}
