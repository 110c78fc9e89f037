/*
 * Checks the line-of-stability computations and their helpers. Computer turns a timed path of
 * positions and a target into reach results, once the path leaves a centre circle and a reaction
 * time is chosen. The helpers split sequences, smooth and sum value records, solve quadratics,
 * wrap angles and project points. Reach builds the one synthetic path that every Computer check
 * shares.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LOS;
using UnityEngine;
using ValueRecordUtilities;
using Xunit;
using Record = LOS.Record;

public class LosTests
{
    /// <summary>
    /// A second of rest around the centre, then from 0.3 s a reach toward (0.5, 0) that speeds up
    /// until 1.3 s, then a stop there.
    /// </summary>
    static List<Record> Reach()
    {
        // Records run from -1 s to 2 s in 0.1 s steps. Before 0 s, x alternates between 0.01 and
        // 0.02. Afterwards x is half the square of a ramp clamped to 0..1, so at 0.8 s x is 0.5 ×
        // 0.5² = 0.125, and from 1.3 s on it stays at 0.5.
        var records = new List<Record>();
        for (int i = -10; i <= 20; i++)
        {
            float time = i / 10f;
            float x = i < 0 ? (i % 2 == 0 ? 0.01f : 0.02f) : Mathf.Clamp01((time - 0.3f) / 1.0f);
            records.Add(new Record { time = time, position = new Vector2(i < 0 ? x : 0.5f * x * x, 0) });
        }
        return records;
    }

    [Fact]
    public void ComputerNeedsACentreExitAndAReactionTimeBeforeItsResults()
    {
        var computer = new Computer(Reach(), 0, new Vector2(0.5f, 0), 1800);
        // A circle of radius 1 holds the whole path, so there is no exit. The path leaves a radius
        // of 0.1 at about 0.75 s, where 0.5x² reaches 0.1.
        Assert.Equal(Computer.ResultState.NoCenterExit, computer.AreRecordsReadyForComputation(new Circle2D(Vector2.zero, 1)));
        Assert.Equal(Computer.ResultState.ReadyToUse, computer.AreRecordsReadyForComputation(new Circle2D(Vector2.zero, 0.1f)));
        // The result and the rest velocity throw until computed. Computing the reaction time
        // candidates is what makes the rest velocity readable.
        Assert.Throws<NotComputedException>(() => computer.result);
        Assert.Throws<NotComputedException>(() => computer.restMaxVelocity);

        List<float> candidates = computer.ComputeReactionTimeCandidates();
        // After the candidates, the rest maximum velocity reads 0.8, and the only candidate is 0.5
        // s.
        Assert.Equal(0.8f, computer.restMaxVelocity, 3);
        Assert.Equal(0.5f, Assert.Single(candidates), 3);

        // Choosing that candidate makes the result usable. A reach that ends on the target gives
        // maximum and end excursions of 1 and full directional control.
        Assert.Equal(Computer.ResultState.ReadyToUse, computer.SetReactionTime(candidates[0]));
        Result result = computer.result;
        Assert.True(result.isFullyUsable);
        Assert.Equal(1f, result.maxExcursion, 3);
        Assert.Equal(1f, result.endExcursion, 3);
        Assert.Equal(1f, result.directionalControl, 3);
        Assert.True(result.meanVelocity > 0.8f);

        // A reach a constant distance off the ideal line has no spread across it.
        var offLine = new Computer(Reach().Select(r => new Record { time = r.time, position = r.position + new Vector2(0, 0.05f) }), 0, new Vector2(0.5f, 0), 1800);
        Assert.Equal(Computer.ResultState.ReadyToUse, offLine.SetReactionTime(0.5f));
        Assert.Equal(1f, offLine.result.directionalControl, 3);
    }

    /// <summary>
    /// A minimal value record, so the Float helpers can be fed plain numbers.
    /// </summary>
    class Sample : IValueRecord<float>
    {
        public float value { get; set; }
        public float time { get; set; }
    }

    [Fact]
    public void SequenceAndRecordHelpersSplitSmoothAndSum()
    {
        int[] numbers = { 1, 2, 7, 8, 3, 9 };
        // SplitAtFirst puts the first match and everything after it in the second part, even later
        // non-matches such as 3.
        var (before, after) = numbers.SplitAtFirst(n => n > 5);
        Assert.Equal(new[] { 1, 2 }, before);
        Assert.Equal(new[] { 7, 8, 3, 9 }, after);
        // With a one-element predicate only runs of matches are kept. With a pair predicate a new
        // run starts where a neighbouring pair fails, here between 8 and 3. An empty input gives
        // no runs.
        Assert.Equal(new[] { new[] { 7, 8 }, new[] { 9 } }, numbers.SplitToSequences(n => n > 5).Select(l => l.ToArray()));
        Assert.Equal(new[] { new[] { 1, 2, 7, 8 }, new[] { 3, 9 } }, numbers.SplitToSequences(((int a, int b) p) => p.a <= p.b).Select(l => l.ToArray()));
        Assert.Empty(new int[0].SplitToSequences(((int a, int b) p) => true));
        string file = Path.GetTempFileName();
        // WriteInFile writes one line per vector, with x and y separated by a tab.
        new[] { new Vector2(0.5f, 1), new Vector2(-2, 0.25f) }.WriteInFile(file);
        Assert.Equal(new[] { "0.5\t1", "-2\t0.25" }, File.ReadAllLines(file));
        File.Delete(file);

        var flat = Enumerable.Repeat(2f, 10).Concat(new[] { 3f }).Select(v => new Sample { value = v }).ToList();
        // Ten values of 2 followed by a 3 smooth to 2, 2, 3. Ten records give a single smoothed
        // record, and none give none.
        Assert.Equal(new[] { 2f, 2f, 3f }, Float<Sample>.SmoothValuesOf(flat).Select(s => s.value));
        Assert.Single(Float<Sample>.SmoothValuesOf(flat.Take(10)));
        Assert.Empty(Float<Sample>.SmoothValuesOf(new List<Sample>()));
        // The mean is (10 × 2 + 3) / 11, and a lone -1 gives a maximum of 0 rather than -1.
        Assert.Equal(23f / 11, Float<Sample>.MeanValueOf(flat), 4);
        Assert.Equal(3f, Float<Sample>.MaxValueOf(flat));
        Assert.Equal(0f, Float<Sample>.MaxValueOf(new[] { new Sample { value = -1 } }));
    }

    [Fact]
    public void GeometryHelpersSolveProjectAndMeasureAngles()
    {
        // Roots come in ascending order, a double root appears once, and there are none when no
        // real root exists.
        Assert.Equal(new[] { -2f, 3f }, LOSUtilities.SolveEquation(1, -1, -6));
        Assert.Equal(new[] { 1f }, LOSUtilities.SolveEquation(1, -2, 1));
        Assert.Empty(LOSUtilities.SolveEquation(1, 0, 1));
        // Angles wrap into 0..360, but the x-z angle of the right vector comes out as 360, not 0.
        Assert.Equal(350f, LOSUtilities.AbsoluteAngleDeg(-370f));
        Assert.Equal(10, LOSUtilities.AbsoluteAngleDeg(370));
        Assert.Equal(360f, LOSUtilities.AbsoluteAngleXZ(Vector3.right), 3);
        Assert.Equal(90f, LOSUtilities.AbsoluteAngleXY(Vector3.up), 3);
        // An empty range gives 0 instead of dividing by zero. Otherwise the result is not clamped,
        // so 3 between 0 and 2 gives 1.5.
        Assert.Equal(0f, LOSUtilities.InverseLerpUnclamped(2, 2, 5));
        Assert.Equal(1.5f, LOSUtilities.InverseLerpUnclamped(0, 2, 3));

        Assert.Equal(new Vector2(2, 0), new Vector2(2, 3).ProjectOnLine(Vector2.zero, new Vector2(5, 0)));
        // ProjectOnLineDir does not normalise the direction: (2, 3)·(2, 0) = 4, and 4 × (2, 0)
        // gives (8, 0).
        Assert.Equal(new Vector2(8, 0), new Vector2(2, 3).ProjectOnLineDir(Vector2.zero, new Vector2(2, 0)));
        Assert.Equal(270f, new Vector2(1, 0).AbsoluteAngleXZ(), 3);
        Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).XYtoXZ());
        // A radius of -2 still contains a point at distance 2, while (3, 3), at distance √8, is
        // outside radius 2.
        Assert.True(new Circle2D(Vector2.one, -2).Contains(new Vector2(1, 3)));
        Assert.False(new Circle2D(Vector2.one, 2).Contains(new Vector2(3, 3)));

        // SplitToString returns three parts for each of these versions. A short version is padded
        // with empty strings, a long one is cut, and an empty one gives three nulls.
        PlayerLoop.Reset();
        SoftwareInformations software = new GameObject("software").AddComponent<SoftwareInformations>();
        software.softwareVersion = "1.2";
        Assert.Equal(new[] { "1", "2", "" }, software.SplitToString());
        software.softwareVersion = "1.2.3.4";
        Assert.Equal(new[] { "1", "2", "3" }, software.SplitToString());
        software.softwareVersion = "";
        Assert.Equal(new string[3], software.SplitToString());
    }

    [Fact]
    public void SphereRaycastKeepsTheFilteredCollidersOnThePath()
    {
        // Of the three boxes, far lies past the end of the path and ignored is rejected by the
        // filter, which leaves only near.
        PlayerLoop.Reset();
        foreach (var (name, x) in new[] { ("near", 2f), ("far", 20f), ("ignored", 4f) })
        {
            var box = new GameObject(name).AddComponent<Collider>();
            box.transform.position = new Vector3(x, 0.4f, 0);
        }
        var hits = LOSUtilities.SphereRaycastFromTo(Vector3.zero, new Vector3(10, 0, 0), 0.1f, collider => collider.name != "ignored");
        Assert.Equal(new[] { "near" }, hits.Select(h => h.name));
    }
}
