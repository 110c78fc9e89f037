/*
 * Singleton store for exercise settings such as pair count, card size and hold time, and for
 * capability and effort values in four directions, kept in step with the Virtualis patient
 * manager's parameters. Awake registers SetupGP on Communication.OnInitialization. SetupGP reads
 * every value through GPv3.GetParameter, assigns it through the matching property, marks the store
 * initialized, then prepares spawn points and preview and starts the game. Once m_gpInitialized is
 * true, most setters write their value back under the same key with GPv3.SetParameter and call
 * Communication.UpdateAllParameters. Effort bounds come from TheoryMaxOfMaxCapability divided by
 * the capability in the same direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Variables : MonoBehaviour
{
    private static Variables _instance;
    
    // Paramètres d'exercice
    
    public int m_nbPaires = 3;
    
    /// <summary>
    /// Read-only from outside; only SetupGP sets it, from SCREEN_MODE.
    /// </summary>
    public bool IsScreenMode => isScreenMode;
    private bool isScreenMode = false;
    
    public bool m_useControllerToPlay;
    
    /// <summary>
    /// The range limits only the inspector slider; the TailleCarte setter stores any value.
    /// </summary>
    [Range(0.5f, 3f)]
    public float m_tailleCartes = 1.0f;
    
    public float m_tempsMaintien = 2f;
    
    /// <summary>
    /// SetupGP sets this to patient_size times 10, so a stored 180 becomes 1800, the default.
    /// </summary>
    public int m_taillePatient = 1800;

    // Paramètres RehaGoal

    public Dictionary<int, float> PatientCapability = new(){ {0, 7}, { 90, 6.5f }, {180, 4}, {270, 4.5f} };
    /// <summary>
    /// Same keys as PatientCapability and PatientEffort: 0, 90, 180 and 270, which the properties
    /// below treat as right, up, left and down. Those properties index PatientCapability and
    /// PatientEffort directly, so removing a key makes them throw KeyNotFoundException.
    /// </summary>
    public Dictionary<int, float> TheoryMaxCapability = new(){ {0, 8}, { 90, 8 }, {180, 8}, {270, 4.5f} };
    public Dictionary<int, float> PatientEffort = new(){ {0, 1}, { 90, 1 }, {180, 1}, {270, 1} };
    /// <summary>
    /// Upper clamp for every capability and numerator of every effort bound.
    /// </summary>
    public float TheoryMaxOfMaxCapability = 8f;
    public float m_angleRayonTracker;
    public float m_globalEffortPourcent;
    
    /// <summary>
    /// False until SetupGP has loaded its values, which keeps the setters it calls from writing
    /// each value straight back.
    /// </summary>
    private bool m_gpInitialized = false;

    public static Variables Instance
    {
        get
        {
            return _instance;
        }
    }

    public float AngleRayonTracker
    {
        get
        {
            return m_angleRayonTracker;
        }
        set
        {
            m_angleRayonTracker = value;
            if (m_gpInitialized) { 
                Virtualis.PatientManager.GPv3.SetParameter("angle_rayon_tracker", m_angleRayonTracker);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public int TaillePatient
    {
        get
        {
            return m_taillePatient;
        }
        // Unlike the neighbouring setters, this one only stores the value and sends nothing.
        set
        {
            m_taillePatient = value;
        }
    }

    public float TempsMaintien
    {
        get
        {
            return m_tempsMaintien;
        }
        set
        {
            m_tempsMaintien = value;
            if (m_gpInitialized)
            {
                Virtualis.PatientManager.GPv3.SetParameter("hold_duration", m_tempsMaintien);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }

    public float TailleCarte
    {
        get
        {
            return m_tailleCartes;
        }
        set
        {
            m_tailleCartes = value;
            if (m_gpInitialized)
            {
                Virtualis.PatientManager.GPv3.SetParameter("card_size", m_tailleCartes );
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }

    public int NombrePaires
    {
        get
        {
            return m_nbPaires;
        }
        set
        {
            m_nbPaires = value;
            if (m_gpInitialized)
            {
                Virtualis.PatientManager.GPv3.SetParameter("number_of_pair", m_nbPaires );
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }

    public float PatientEffortUp
    {
        get
        {
            return PatientEffort[90];
        }
        set
        {
            // Clamps from 0 to the larger of the capability ratio and 2. With the default up
            // capability 6.5, 8 / 6.5 ≈ 1.23, so the bound is 2. This setter sends nothing to
            // GPv3.
            PatientEffort[90] = Mathf.Clamp(value, 0, Mathf.Max(TheoryMaxOfMaxCapability / PatientCapability[90], 2));
        }
    }
    public float PatientEffortDown
    {
        get
        {
            return PatientEffort[270];
        }
        set
        {
            PatientEffort[270] = Mathf.Clamp(value, 0, Mathf.Max(TheoryMaxOfMaxCapability / PatientCapability[270], 2));
        }
    }
    public float PatientEffortLeft
    {
        get
        {
            return PatientEffort[180];
        }
        set
        {
            PatientEffort[180] = Mathf.Clamp(value, 0, Mathf.Max(TheoryMaxOfMaxCapability / PatientCapability[180], 2));
        }
    }
    public float PatientEffortRight
    {
        get
        {
            return PatientEffort[0];
        }
        set
        {
            PatientEffort[0] = Mathf.Clamp(value, 0, Mathf.Max(TheoryMaxOfMaxCapability / PatientCapability[0], 2));
        }
    }
    
    public float PatientEffortUpPourcent
    {
        get
        {
            // Effort is a multiplier with 1 as neutral, shown as a percentage offset: 1.1 reads as
            // 10 and 0 reads as -100.
            return PatientEffort[90] * 100f - 100f;
        }
        set
        {
            float previousValue = PatientEffortUpPourcent;
            // Converts back and clamps from 0 to the smaller of the ratio and 2. With up
            // capability 6.5 the ceiling is ≈ 1.23, so setting 50 stores 1.23 and reads back about
            // 23, while setting -150 stores 0 and reads -100.
            PatientEffort[90] = Mathf.Clamp((value + 100f) / 100f, 0, Mathf.Min(TheoryMaxOfMaxCapability / PatientCapability[90], 2));
            // The change test compares the old percentage with the requested value, and the
            // requested value is what gets sent, not the clamped one.
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("effort_forward", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientEffortDownPourcent
    {
        get
        {
            return PatientEffort[270] * 100f - 100f;
        }
        set
        {
            float previousValue = PatientEffortDownPourcent;
            // With the default down capability 4.5, the ceiling is 8 / 4.5 ≈ 1.78, or about 78
            // percent.
            PatientEffort[270] = Mathf.Clamp((value + 100f) / 100f, 0, Mathf.Min(TheoryMaxOfMaxCapability / PatientCapability[270], 2));
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("effort_backward", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientEffortLeftPourcent
    {
        get
        {
            return PatientEffort[180] * 100f - 100f;
        }
        set
        {
            float previousValue = PatientEffortLeftPourcent;
            // With the default left capability 4, 8 / 4 = 2 equals the cap of 2, so the ceiling is
            // exactly 100 percent.
            PatientEffort[180] = Mathf.Clamp((value + 100f) / 100f, 0, Mathf.Min(TheoryMaxOfMaxCapability / PatientCapability[180], 2));
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("effort_left", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientEffortRightPourcent
    {
        get
        {
            return PatientEffort[0] * 100f - 100f;
        }
        set
        {
            float previousValue = PatientEffortRightPourcent;
            PatientEffort[0] = Mathf.Clamp((value + 100f) / 100f, 0, Mathf.Min(TheoryMaxOfMaxCapability / PatientCapability[0], 2));
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("effort_right", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientCapabilityUp
    {
        get
        {
            return PatientCapability[90];
        }
        set
        {
            float previousValue = PatientCapability[90];
            // Clamps from 0 to 8 by default. Changing a capability leaves stored effort values as
            // they are; the new bound applies on their next assignment.
            PatientCapability[90] = Mathf.Clamp(value, 0, TheoryMaxOfMaxCapability);
            if (previousValue != value && m_gpInitialized) { 
                Virtualis.PatientManager.GPv3.SetParameter("angle_forward", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientCapabilityDown
    {
        get
        {
            return PatientCapability[270];
        }
        set
        {
            float previousValue = PatientCapability[270];
            PatientCapability[270] = Mathf.Clamp(value, 0, TheoryMaxOfMaxCapability);
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("angle_backward", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientCapabilityLeft
    {
        get
        {
            return PatientCapability[180];
        }
        set
        {
            float previousValue = PatientCapability[180];
            PatientCapability[180] = Mathf.Clamp(value, 0, TheoryMaxOfMaxCapability);
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("angle_left", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();
            }
        }
    }
    
    public float PatientCapabilityRight
    {
        get
        {
            return PatientCapability[0];
        }
        set
        {
            float previousValue = PatientCapability[0];
            PatientCapability[0] = Mathf.Clamp(value, 0, TheoryMaxOfMaxCapability);
            if (previousValue != value && m_gpInitialized) {
                Virtualis.PatientManager.GPv3.SetParameter("angle_right", value);
                Virtualis.PatientManager.Communication.UpdateAllParameters();    
            }
        }
    }
    
    public float GlobalEffortPourcent
    {
        get
        {
            return m_globalEffortPourcent;
        }
        set
        {
            m_globalEffortPourcent = value;
            // Each direction clamps on its own bound. With the default capabilities, 50 yields 1.5
            // left and down but about 1.23 up and 1.14 right, while m_globalEffortPourcent keeps
            // 50 as given.
            PatientEffortUpPourcent = value;
            PatientEffortDownPourcent = value;
            PatientEffortLeftPourcent = value;
            PatientEffortRightPourcent = value;
        }
    }


    /// <summary>
    /// Registers SetupGP so it runs when the station connection initializes; a duplicate registers
    /// nothing.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Removes only this component; the GameObject and its other components stay.
            Destroy(this);
            return;
        }
        Virtualis.PatientManager.Communication.OnInitialization.AddListener(SetupGP);
    }

    public bool GPInit => m_gpInitialized;

    void SetupGP()
    {
        // Runs while m_gpInitialized is still false, so the property assignments below store and
        // clamp values without sending them back.
        isScreenMode = Virtualis.PatientManager.GPv3.GetParameter<bool>("SCREEN_MODE");
        
        // The int value is read into a float and applied only when positive, so 0 or a negative
        // value leaves TimeManager's duration unchanged.
        float sessionDuration = Virtualis.PatientManager.GPv3.GetParameter<int>("SESSION_DURATION");
        if(sessionDuration > 0)
        {
            TimeManager.Instance.SetSessionDuration(sessionDuration);
        }
        
        m_useControllerToPlay = Virtualis.PatientManager.GPv3.GetParameter<bool>("controller_exercise");
        
        AngleRayonTracker = Virtualis.PatientManager.GPv3.GetParameter<float>("angle_rayon_tracker");

        // Capabilities load before efforts because each effort setter clamps against the
        // capability in its direction.
        PatientCapabilityUp = Virtualis.PatientManager.GPv3.GetParameter<float>("angle_forward");
        PatientCapabilityDown = Virtualis.PatientManager.GPv3.GetParameter<float>("angle_backward");
        PatientCapabilityLeft = Virtualis.PatientManager.GPv3.GetParameter<float>("angle_left");
        PatientCapabilityRight = Virtualis.PatientManager.GPv3.GetParameter<float>("angle_right");

        PatientEffortUpPourcent = Virtualis.PatientManager.GPv3.GetParameter<float>("effort_forward");
        PatientEffortDownPourcent = Virtualis.PatientManager.GPv3.GetParameter<float>("effort_backward");
        PatientEffortLeftPourcent = Virtualis.PatientManager.GPv3.GetParameter<float>("effort_left");
        PatientEffortRightPourcent = Virtualis.PatientManager.GPv3.GetParameter<float>("effort_right");

        TempsMaintien = Virtualis.PatientManager.GPv3.GetParameter<float>("hold_duration");
        // A failure to read number_of_pair is logged, and m_nbPaires keeps its current value, 3
        // unless changed in the inspector.
        try {
            NombrePaires = Virtualis.PatientManager.GPv3.GetParameter<int>("number_of_pair");
        }
        catch (System.Exception e) {
            Debug.Log(e);
        }

        // Set before card size is applied, so unlike the loads above, TailleCarte does send
        // card_size and call UpdateAllParameters.
        m_gpInitialized = true;
            
        UpdateCardSizeFromPercent(Virtualis.PatientManager.GPv3.GetParameter<float>("card_size"));
        TaillePatient = Virtualis.PatientManager.GPv3.GetParameter<int>("patient_size") * 10;
        // These run only after every value is loaded, ending with InitGame.
        SpawnManager.Instance.CreateSpawnPoint();
        PrevisualisationManager.Instance.RefreshPrevisualisation();
            
        ExerciceManager.Instance.InitGame();
    }

    public void UpdateCardSizeFromPercent(float pourcent)
    {
        // Passes the value on unchanged; no percent conversion happens here.
        TailleCarte = pourcent;
    }

    /// <summary>
    /// Rounds to the nearest integer (2.7 becomes 3) and goes through NombrePaires, so the station
    /// receives it once initialized.
    /// </summary>
    public void SetNbPair(float nPairs)
    {
        NombrePaires = Mathf.RoundToInt(nPairs);
    }
    
    
    
}
