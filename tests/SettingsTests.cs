/*
 * Checks two settings paths: the pairs slider reaching Variables and the station, and which hand
 * drives the target in controller play.
 */
using System.Linq;
using UnityEngine;
using Valve.VR;
using Virtualis.PatientManager;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void PairsSliderReachesTheStation()
    {
        Scene scene = Play.Start();

        // 4.6 on the pairs slider is rounded to 5 pairs.
        string station = Play.Station(() => scene.Sliders["pairs"].RawValue = 4.6f);

        Assert.Equal(5, Variables.Instance.m_nbPaires);
        Assert.Contains("station parameter number_of_pair = 5", station);
    }

    [Fact]
    public void TriggerChoosesThePlayingHandUntilTheCKey()
    {
        Scene scene = Play.Start(("controller_exercise", true));
        scene.Run(2);
        var cards = scene.CardsInPlay;
        // With each hand aimed at a different card, the target follows the right hand. A left
        // trigger press hands control to the left, and the C key gives it back.
        scene.Aim(scene.LeftHand, cards[0].transform.position.x, cards[0].transform.position.y);
        scene.Aim(scene.RightHand, cards[1].transform.position.x, cards[1].transform.position.y);
        scene.Run(0.1f);
        Assert.Equal(cards[1].transform.position.x, scene.Target.position.x, 3);

        scene.Trigger.Press(SteamVR_Input_Sources.LeftHand);
        scene.Run(0.5f);
        Assert.Equal(cards[0].transform.position.x, scene.Target.position.x, 3);

        Input.PressKey(KeyCode.C);
        scene.Run(0.1f);
        Assert.Equal(cards[1].transform.position.x, scene.Target.position.x, 3);
    }
}
