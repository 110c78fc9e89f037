using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Virtualis.PatientManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a session on the start's scene as the start does, and drives the patient's devices.
/// </summary>
static class Play
{
    public static Scene Start(params (string name, object value)[] changes)
    {
        var settings = new Dictionary<string, object>
        {
            ["SCREEN_MODE"] = false, ["SESSION_DURATION"] = 0, ["controller_exercise"] = false, ["angle_rayon_tracker"] = 45,
            ["angle_forward"] = 6.5, ["angle_backward"] = 4.5, ["angle_left"] = 7, ["angle_right"] = 7,
            ["effort_forward"] = 0, ["effort_backward"] = 0, ["effort_left"] = 0, ["effort_right"] = 0,
            ["hold_duration"] = 2, ["number_of_pair"] = 3, ["card_size"] = 100, ["patient_size"] = 180,
        };
        foreach (var (name, value) in changes)
        {
            settings[name] = value;
        }
        Scene scene = Scene.Build();
        GPv3.Load(settings);
        scene.Frame();
        Communication.OnInitialization.Invoke();
        return scene;
    }

    /// <summary>
    /// What the station writes while the action runs.
    /// </summary>
    public static string Station(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Controller play: both hands aim at the card, then the right trigger turns it.
    /// </summary>
    public static void Turn(Scene scene, CardScript card)
    {
        scene.Aim(scene.LeftHand, card.transform.position.x, card.transform.position.y);
        scene.Aim(scene.RightHand, card.transform.position.x, card.transform.position.y);
        scene.Run(0.1f);
        scene.Trigger.Press(Valve.VR.SteamVR_Input_Sources.RightHand);
        scene.Frame();
    }

    /// <summary>
    /// The force plate's centre of pressure (mm) that puts the target on that point.
    /// </summary>
    public static Vector2 Lean(Vector3 point)
    {
        Vector3 offset = point - GameplayVariables.m_gameAreaCenter;
        float lever = 0.5527f * Variables.Instance.m_taillePatient;
        return new Vector2(lever * Mathf.Sin(offset.x * 4 * Mathf.Deg2Rad), lever * Mathf.Sin((offset.y * 4 - 2.4f) * Mathf.Deg2Rad));
    }

    public static List<CardScript> Pair(Scene scene, int id) => scene.CardsInPlay.Where(c => c.IdPaire == id).ToList();
}
