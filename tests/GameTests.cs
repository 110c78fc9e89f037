/*
 * Plays the card-matching game end to end through the Play helpers and a Scene, advancing
 * simulated time with Run and single frames with Frame. Each test starts a fresh scene, optionally
 * with station parameters given as name and value pairs. It waits two seconds before touching the
 * cards, then moves the target with force-plate readings or hand rotation. It checks cards, texts,
 * sounds and the values sent to the station. Play.Station wraps an action and returns the station
 * output written during it, so assertions on that string only see what the action caused.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using Virtualis.Device.Platform;
using Virtualis.Device.Tracker;
using Virtualis.PatientManager;
using Xunit;

public class GameTests
{
    [Fact]
    public void ForcePlateMovesTheTargetAndHoldingTurnsTheCard()
    {
        Scene scene = Play.Start();
        scene.Run(2);
        CardScript card = scene.CardsInPlay[0];
        Vector2 lean = Play.Lean(card.transform.position);

        // With the lean toward the first card and a second argument of 1, the target only moves,
        // and the card must stay face down.
        StaticVR.SetReading(lean, 1);
        scene.Frame();
        float rest = GameplayVariables.m_gameAreaCenter.x;
        // After one frame the target has covered 10/55 of the x distance from the area centre to
        // the card: for a card 0.55 to the right of the centre, the target sits 0.1 to the right.
        Assert.Equal(rest + (card.transform.position.x - rest) * 10 / 55, scene.Target.position.x, 3);
        scene.Run(4);
        // Four more seconds let the target settle on the card to within 0.01.
        Assert.Equal(card.transform.position.x, scene.Target.position.x, 0.01f);
        Assert.False(card.m_isTurned);

        // Raising the second argument to 70 starts the hold. About one second leaves the gauge
        // between 40 and 60 percent full, and the card turns only after a further 1.1 seconds.
        StaticVR.SetReading(lean, 70);
        scene.Run(1);
        Assert.InRange(scene.HoldGauge.fillAmount, 0.4f, 0.6f);
        Assert.False(card.m_isTurned);
        scene.Run(1.1f);
        Assert.True(card.m_isTurned);
    }

    [Fact]
    public void ControllerRayMovesTheTargetAndTheTriggerTurnsAtOnce()
    {
        Scene scene = Play.Start(("controller_exercise", true));
        scene.Run(2);
        CardScript card = scene.CardsInPlay[0];

        // In controller play, Play.Turn aims at the card and pulls the trigger. The card turns in
        // the same step, with no hold, and the target lies on it.
        Play.Turn(scene, card);
        Assert.Equal(card.transform.position.y, scene.Target.position.y, 3);
        Assert.True(card.m_isTurned);

        // Turning the right hand 180 degrees about y aims it away from every card, and the target
        // is then placed at (0, 0, 100).
        scene.RightHand.localEulerAngles = new Vector3(0, 180, 0);
        scene.Frame();
        Assert.Equal(new Vector3(0, 0, 100), scene.Target.position);
    }

    [Fact]
    public void PairsVanishWrongPairsTurnBackAndRepeatedMistakesCount()
    {
        Scene scene = Play.Start(("controller_exercise", true));
        scene.Run(2);
        var a = Play.Pair(scene, 0);
        var b = Play.Pair(scene, 1);

        // With a[0] and b[0] face up, a third card is refused, so b[1] stays face down. Two
        // seconds later the wrong pair has turned back, and no card counts as shown by mistake
        // yet.
        Play.Turn(scene, a[0]);
        Play.Turn(scene, b[0]);
        Play.Turn(scene, b[1]);
        Assert.False(b[1].m_isTurned);
        scene.Run(2);
        Assert.False(a[0].m_isTurned);
        Assert.False(b[0].m_isTurned);
        Assert.Equal("", scene.CardsShownByMistake.text);

        // a[0] was already seen in the first attempt, so this second wrong pair raises the mistake
        // counter to 1.
        Play.Turn(scene, a[0]);
        Play.Turn(scene, b[1]);
        scene.Run(2);
        Assert.Equal("1", scene.CardsShownByMistake.text);

        // A matching pair is marked found on both cards and, after 2.5 seconds, shrunk to zero
        // scale, while the other pair stays unfound.
        Play.Turn(scene, a[0]);
        Play.Turn(scene, a[1]);
        scene.Run(2.5f);
        Assert.True(a[0].CardFound && a[1].CardFound);
        Assert.Equal(Vector3.zero, a[1].transform.localScale);
        Assert.False(b[0].CardFound);
    }

    [Fact]
    public void StatisticsReachTheTextsAndTheStation()
    {
        Scene scene = Play.Start(("controller_exercise", true));
        scene.Run(2);
        var pair = Play.Pair(scene, 0);

        string station = Play.Station(() =>
        {
            Play.Turn(scene, pair[0]);
            Play.Turn(scene, pair[1]);
            scene.Run(0.5f);
        });

        // One pair found with two cards turned gives a mean of 2.00 cards per pair. The mean time
        // is the session time rounded to whole seconds. The station gets the same three values,
        // with the time sent as the displayed text.
        Assert.Equal("1", scene.PairsFound.text);
        Assert.Equal("2.00", scene.MeanCards.text);
        Assert.Equal(Mathf.RoundToInt(TimeManager.Instance.TimeSpend).ToString(), scene.MeanTime.text);
        Assert.Contains("station result pairs_found = 1", station);
        Assert.Contains("station result average_card_for_pair = 2", station);
        Assert.Contains("station result average_time_for_pair = " + scene.MeanTime.text, station);

        scene.Run(2);
        var second = Play.Pair(scene, 1);
        station = Play.Station(() =>
        {
            Play.Turn(scene, second[0]);
            Play.Turn(scene, second[1]);
            scene.Run(0.5f);
        });

        // A second clean pair keeps the mean at 2. Only the last average line in the capture is
        // checked, so earlier lines cannot satisfy it.
        Assert.Equal("2.00", scene.MeanCards.text);
        Assert.EndsWith("average_card_for_pair = 2", station.Split('\n').Last(line => line.Contains("average_card_for_pair")).Trim());
    }

    [Fact]
    public void LastPairEndsTheGameWithSoundAndConfettiThenANewGame()
    {
        // With a single pair, finding it ends the game: within 1.1 seconds confetti plays and the
        // last clip is the one named end.
        Scene scene = Play.Start(("controller_exercise", true), ("number_of_pair", 1));
        scene.Run(2);
        var first = scene.CardsInPlay;

        Play.Turn(scene, first[0]);
        Play.Turn(scene, first[1]);
        scene.Run(1.1f);
        Assert.True(scene.Confetti.playing);
        Assert.Equal("end", scene.Sound.playedClips.Last().name);

        // 3.6 seconds later the confetti has stopped, and a new game of two fresh cards, all face
        // down and unfound, has replaced the old ones.
        scene.Run(3.6f);
        Assert.False(scene.Confetti.playing);
        Assert.Equal(2, scene.CardsInPlay.Count);
        Assert.DoesNotContain(first[0], scene.CardsInPlay);
        Assert.All(scene.CardsInPlay, card => Assert.False(card.m_isTurned || card.CardFound));
    }

    [Fact]
    public void SessionTimeCountsPausesAndQuits()
    {
        Scene scene = Play.Start();
        scene.Run(2);
        // Without SESSION_DURATION the clock counts the elapsed time up, and pausing through
        // TimeManager freezes it at 00:00:02.
        Assert.Equal("Time spent", scene.TimeLabel.text);
        Assert.Equal("00:00:02", scene.TimeText.text);
        TimeManager.Instance.IsPause = true;
        scene.Run(2);
        Assert.Equal("00:00:02", scene.TimeText.text);

        // The language is French only for the first frame and is set back to English right after
        // it. A duration of 3725 seconds counts down from 1 hour, 2 minutes and 5 seconds under
        // the label for remaining time.
        LocalizationManager.CurrentLanguage = "French";
        scene = Play.Start(("SESSION_DURATION", 3725));
        scene.Run(0.1f);
        LocalizationManager.CurrentLanguage = "English";
        Assert.Equal("Temps restant", scene.TimeLabel.text);
        Assert.Equal("01:02:05", scene.TimeText.text);

        // A one-second session asks the player loop to quit between 0.9 and 1.1 seconds.
        scene = Play.Start(("SESSION_DURATION", 1));
        scene.Run(0.9f);
        Assert.False(PlayerLoop.Quitting);
        scene.Run(0.2f);
        Assert.True(PlayerLoop.Quitting);
    }

    [Fact]
    public void SettingSlidersSetVariablesReachTheStationAndTheMirrorsFollow()
    {
        Scene scene = Play.Start();
        scene.Frame();

        string station = Play.Station(() =>
        {
            // Each slider writes its variable. capacity-up 9 is clamped to 8 and effort-up 100 to
            // 0, and the clamped value is written back to the slider and sent to the station.
            scene.Sliders["hold"].RawValue = 3;
            scene.Sliders["capacity-up"].RawValue = 9;
            scene.Sliders["effort-up"].RawValue = 100;
            scene.Sliders["pairs"].RawValue = 5;
            scene.Sliders["size"].RawValue = 50;
            scene.Run(0.5f);
        });

        Assert.Equal(3, Variables.Instance.TempsMaintien);
        Assert.Equal(8, Variables.Instance.PatientCapabilityUp);
        Assert.Equal(0, Variables.Instance.PatientEffortUpPourcent, 3);
        Assert.Contains("station parameter hold_duration = 3", station);
        Assert.Contains("station parameter angle_forward = 8", station);
        Assert.Contains("station parameter card_size = 50", station);
        Assert.Equal(0, scene.Sliders["effort-up"].RawValue, 3);

        // The mirror also runs the other way: a variable changed in code shows on its slider after
        // one frame. The five pairs give ten previews at 0.6 scale for size 50.
        Variables.Instance.TempsMaintien = 4;
        scene.Frame();
        Assert.Equal(4, scene.Sliders["hold"].RawValue);
        Assert.Equal(10, scene.Previews.childCount);
        Assert.Equal(0.6f, scene.Previews.GetChild(0).localScale.x, 3);
    }

    [Fact]
    public void SolutionShowsUnfoundCardsAndHidesAllButTheFirstOfAnAttempt()
    {
        Scene scene = Play.Start(("controller_exercise", true));
        scene.Run(2);
        CardScript first = scene.CardsInPlay[0];
        Play.Turn(scene, first);

        // ShowSolution marks every card turned at once. The flip itself takes up to 1.1 seconds
        // and ends at 180 degrees about y.
        ExerciceManager.Instance.ShowSolution();
        Assert.All(scene.CardsInPlay, card => Assert.True(card.m_isTurned));
        scene.Run(1.1f);
        Assert.All(scene.CardsInPlay, card => Assert.Equal(180, card.transform.localEulerAngles.y, 1));

        // Hiding keeps the card the player had turned face up and flips every other card back to 0
        // degrees.
        ExerciceManager.Instance.HideSolution();
        scene.Run(1.1f);
        Assert.True(first.m_isTurned);
        Assert.All(scene.CardsInPlay.Where(card => card != first), card => Assert.False(card.m_isTurned));
        Assert.All(scene.CardsInPlay.Where(card => card != first), card => Assert.Equal(0, card.transform.localEulerAngles.y, 1));
    }

    [Fact]
    public void ReachOutlinesFollowCapabilityAndEffortAndHideInControllerPlay()
    {
        Scene scene = Play.Start();
        // An effort of 10 on the right widens the objective outline by 10 percent of the capacity:
        // 1.75 times 1.1 gives 1.925.
        scene.Sliders["effort-right"].RawValue = 10;
        scene.Frame();

        Vector3 centre = GameplayVariables.m_gameAreaCenter;
        Assert.True(scene.CapacityOutline.enabled && scene.ObjectiveOutline.enabled);
        // Outline point indices follow degrees. Point 0 lies on the x semi-axis of 1.75, point 90
        // on the y semi-axis of 1.625, and point 45 is both on the ellipse and at 45 degrees from
        // the centre.
        Assert.Equal(centre.x + 1.75f, scene.CapacityOutline.positions[0].x, 3);
        Assert.Equal(centre.x + 1.925f, scene.ObjectiveOutline.positions[0].x, 3);
        Assert.Equal(centre.y + 1.625f, scene.CapacityOutline.positions[90].y, 3);
        Vector3 between = scene.CapacityOutline.positions[45] - centre;
        Assert.Equal(1, between.x * between.x / (1.75f * 1.75f) + between.y * between.y / (1.625f * 1.625f), 3);
        Assert.Equal(45, Mathf.Atan2(between.y, between.x) * Mathf.Rad2Deg, 2);

        // Starting a controller game disables the first outline line under the EllipseManager.
        Play.Start(("controller_exercise", true)).Frame();
        Assert.False(Object.FindObjectOfType<EllipseManager>().transform.GetChild(0).GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void PanelsFollowThePlayModeAndTheArrowAndGaugeShowTheirValues()
    {
        Scene scene = Play.Start();
        scene.Frame();
        // Balance play shows only the balance panel. Controller play with a tracker angle of 30
        // shows the controller and hand panels.
        Assert.Equal(new[] { true, false, false, false }, new[] { scene.BalancePanel, scene.ControllerPanel, scene.TrackerPanel, scene.HandPanel }.Select(p => p.activeSelf));

        scene = Play.Start(("controller_exercise", true), ("angle_rayon_tracker", 30));
        scene.Frame();
        Assert.Equal(new[] { false, true, false, true }, new[] { scene.BalancePanel, scene.ControllerPanel, scene.TrackerPanel, scene.HandPanel }.Select(p => p.activeSelf));
        // Once a Tracker exists, the C key swaps the hand panel for the tracker panel, and the
        // arrow shows -60 degrees about z.
        new GameObject("tracker").AddComponent<Tracker>();
        Input.PressKey(KeyCode.C);
        scene.Run(0.1f);
        Assert.Equal(new[] { false, true, true, false }, new[] { scene.BalancePanel, scene.ControllerPanel, scene.TrackerPanel, scene.HandPanel }.Select(p => p.activeSelf));
        Assert.Equal(-60, scene.Arrow.localEulerAngles.z, 3);

        // A hold time of 1.5 fills the gauge and turns it green, and 0.25 gives a red channel of
        // 0.75.
        var gauge = scene.HoldGauge.GetComponent<UITempsMaintienScript>();
        gauge.SetTempsMaintien(1.5f);
        Assert.Equal(1, scene.HoldGauge.fillAmount);
        Assert.Equal(Color.green.g, scene.HoldGauge.color.g);
        gauge.SetTempsMaintien(0.25f);
        Assert.Equal(0.75f, scene.HoldGauge.color.r, 3);
    }
}
