/*
 * Checks a started game before any play: how the cards are laid out, how the station's patient
 * values are clamped, and how the head and devices are set for force-plate or controller play.
 */
using System.Linq;
using LorreNix.Parameters;
using UnityEngine;
using Valve.VR;
using Virtualis.Device.Tracker;
using Virtualis.PatientManager;
using Xunit;

public class StartTests
{
    [Fact]
    public void InitializationLaysOutTheAskedPairsFaceDownWithinReach()
    {
        Scene scene = Play.Start();

        var cards = scene.CardsInPlay;
        // With no parameters, three pairs are dealt, each id exactly twice, all face down.
        Assert.Equal(6, cards.Count);
        Assert.All(cards, card => Assert.False(card.m_isTurned));
        Assert.All(cards.GroupBy(card => card.IdPaire), pair => Assert.Equal(2, pair.Count()));
        foreach (var card in cards)
        {
            // Every card lies within twice the reach at its angle, with the angle floored to whole
            // degrees for GetMaxReachableAt2.
            Vector2 offset = card.transform.position - GameplayVariables.m_gameAreaCenter;
            int degrees = Mathf.FloorToInt(Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg);
            Assert.True(offset.magnitude < EllipseManager.GetMaxReachableAt2(degrees).magnitude * 2);
        }
        scene.Frame();
        Assert.Equal(6, scene.Previews.childCount);

        // A second Variables component leaves the initialization to the first, so the station's
        // initialization lays out one game, as without it.
        string Layout(bool duplicate)
        {
            Scene again = Play.Start();
            if (duplicate)
            {
                new GameObject("second variables").AddComponent<Variables>();
            }
            Communication.OnInitialization.Invoke();
            again.Frame();
            return string.Join(" ", again.CardsInPlay.Select(card => card.transform.position));
        }
        Assert.Equal(Layout(false), Layout(true));
    }

    [Fact]
    public void ControllerPlayLaysOutCardsAnywhereOnTheGrid()
    {
        // Even with a reach of 1 in every direction, controller play places some of the sixteen
        // cards more than 0.5 from the centre.
        Scene scene = Play.Start(("controller_exercise", true), ("number_of_pair", 8), ("angle_forward", 1), ("angle_backward", 1), ("angle_left", 1), ("angle_right", 1));

        Assert.Equal(16, scene.CardsInPlay.Count);
        Assert.Contains(scene.CardsInPlay, card => (card.transform.position - GameplayVariables.m_gameAreaCenter).magnitude > 0.5f);
    }

    [Fact]
    public void InitializationClampsCapabilitiesAndEfforts()
    {
        // angle_forward 9 is clamped to 8 and angle_left -1 to 0. An effort of 50 forward gives 0,
        // and 150 backward gives about 77.778 percent.
        Play.Start(("angle_forward", 9), ("angle_left", -1), ("effort_forward", 50), ("effort_backward", 150));

        Assert.Equal(8, Variables.Instance.PatientCapabilityUp);
        Assert.Equal(0, Variables.Instance.PatientCapabilityLeft);
        Assert.Equal(0, Variables.Instance.PatientEffortUpPourcent, 3);
        Assert.Equal(77.778f, Variables.Instance.PatientEffortDownPourcent, 2);
    }

    [Fact]
    public void AtStartTheViewIsRecentredAndTheDevicesSetForThePlay()
    {
        Scene scene = Play.Start();
        Assert.Equal(Virtualis.Device.Platform.Usage.MAIN_PATIENT, Virtualis.Tools.Projects.GetProject().PackageData.staticVR_usage);
        Assert.True(Virtualis.Device.Platform.StaticVR.IsReady());
        // The head starts 0.1 off on x and is recentred to 0 within 1.6 seconds. Force-plate play
        // sends no motion modifiers.
        Assert.Equal(0.1f, scene.Head.position.x, 3);
        scene.Run(1.6f);
        Assert.Equal(0f, scene.Head.position.x, 3);
        Assert.Equal(0f, scene.Head.position.z, 3);
        Assert.Empty(Virtualis.Device.Platform.MotionVR_Manager.SentModifiers);

        // Controller play switches the platform usage to the second patient, leaves it not ready
        // and sends an all-zero modifier.
        Play.Start(("controller_exercise", true)).Frame();
        Assert.Equal(Virtualis.Device.Platform.Usage.SECOND_PATIENT, Virtualis.Tools.Projects.GetProject().PackageData.staticVR_usage);
        Assert.False(Virtualis.Device.Platform.StaticVR.IsReady());
        Assert.Contains(Virtualis.Device.Platform.MotionVR_Manager.SentModifiers, m => m.x == 0 && m.y == 0 && m.z == 0);
    }
}
