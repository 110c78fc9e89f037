/*
 * Checks the 2D line, segment and ellipse helpers and two list extensions against fixed inputs
 * whose answers can be worked out by hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeometryTests
{
    /// <summary>
    /// Compares each coordinate to four decimal places, since intersections are computed in floats.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 4);
        Assert.Equal(expected.y, actual.y, 4);
    }

    [Fact]
    public void LinesEllipsesSplitAndShuffleGiveTheDocumentedResults()
    {
        // The Line constructor takes a point and a direction, while Line.WithPoints takes two
        // points. The x axis and the line through (0, 1) and (1, 0) meet at (1, 0).
        var xAxis = new Line(new Vector2(0, 0), new Vector2(1, 0));
        Intersection2D crossing = xAxis.IntersectionWith(Line.WithPoints(new Vector2(0, 1), new Vector2(1, 0)));
        Assert.Equal(Intersection2D.Type.Single, crossing.type);
        Near(new Vector2(1, 0), crossing.points[0]);
        Assert.True(xAxis.IsParallelTo(new Line(new Vector2(0, 3), new Vector2(-2, 0))));
        Assert.True(new Line(Vector2.zero, new Vector2(0, 1)).IsParallelTo(new Line(Vector2.one, new Vector2(0, 5))));
        Assert.Equal(Intersection2D.Type.Infinite, xAxis.IntersectionWith(new Line(new Vector2(0, 3), new Vector2(1, 0))).type);
        // A segment counts a crossing at its end point, and one that stops short of the axis gives
        // None.
        Segment toEnd = Segment.WithPoints(new Vector2(1, -1), new Vector2(1, 0));
        Near(new Vector2(1, 0), toEnd.IntersectionWith(xAxis).points[0]);
        Assert.Equal(Intersection2D.Type.None, Segment.WithPoints(new Vector2(1, -2), new Vector2(1, -1)).IntersectionWith(xAxis).type);

        var offCentre = new Ellipse2D(new Vector2(1, 1), 1, 1);
        Assert.True(offCentre.Contains(new Vector2(1, 1)));
        Assert.False(offCentre.Contains(new Vector2(0, 0)));
        // A unit circle centred on (1, 0) meets the x axis at (0, 0) then (2, 0), in that order. A
        // segment starting at the centre of an ellipse with x radius 0.5 meets it once.
        Vector2[] points = new Ellipse2D(new Vector2(1, 0), 1, 1).IntersectionsWithLine(xAxis).points;
        Near(new Vector2(0, 0), points[0]);
        Near(new Vector2(2, 0), points[1]);
        Near(new Vector2(0.5f, 0), new Ellipse2D(Vector2.zero, 0.5f, 2).IntersectionsWithSegment(Segment.WithPoints(Vector2.zero, new Vector2(100, 0))).points.Single());

        // Matching elements act as separators and are dropped, and two adjacent separators make no
        // empty group.
        var split = new[] { "a", "B", "B", "c", "D" }.Split(s => char.IsUpper(s[0]));
        Assert.Equal(new[] { new[] { "a" }, new[] { "c" } }, split.Select(l => l.ToArray()).ToArray());

        // With seed 0, thirty shuffles of three items reach all six orders, the unchanged order
        // included.
        Random.InitState(0);
        var orders = new HashSet<string>();
        for (int i = 0; i < 30; i++)
        {
            var list = new List<int> { 1, 2, 3 };
            list.Shuffle();
            orders.Add(string.Join("", list));
        }
        Assert.Contains("123", orders);
        Assert.Equal(6, orders.Count);
    }
}
