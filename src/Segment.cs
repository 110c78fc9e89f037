using UnityEngine;
using LOS;
using System.Collections.Generic;

/// <summary>
/// Serializable UnityEvent types with one argument, so they can be set up in the inspector.
/// </summary>
[System.Serializable]
public class UnityEventFloat : UnityEngine.Events.UnityEvent<float> { }
[System.Serializable]
public class UnityEventInt : UnityEngine.Events.UnityEvent<int> { }
[System.Serializable]
public class UnityEventBool : UnityEngine.Events.UnityEvent<bool> { }
[System.Serializable]
public class UnityEventGameObject : UnityEngine.Events.UnityEvent<GameObject> { }
[System.Serializable]
public class UnityEventVector2 : UnityEngine.Events.UnityEvent<Vector2> { }
[System.Serializable]
public class UnityEventVector3 : UnityEngine.Events.UnityEvent<Vector3> { }

[System.Serializable]
public class UnityEventReadOnlyResults : UnityEngine.Events.UnityEvent<System.Collections.ObjectModel.ReadOnlyCollection<Result>> { }
[System.Serializable]
public class UnityEventPatientCapability : UnityEngine.Events.UnityEvent<Dictionary<int,float>> { }
/// <summary>
/// Two dimensional line segment
/// </summary>
public class Segment : Line
{
    /// <summary>
    /// Create a new two dimensional line segment.
    /// </summary>
    /// <param name="start">Starting point of the segment.</param>
    /// <param name="vector">Direction of the segment</param>
    public Segment(Vector2 start, Vector2 vector) : base(start, vector) { }

    /// <summary>
    /// Create a new two dimensional line segment.
    /// </summary>
    /// <param name="start">Starting point of the segment.</param>
    /// <param name="end">Ending point of the segment.</param>
    public static new Segment WithPoints(Vector2 start, Vector2 end)
    {
        return new Segment(start, end - start);
    }

    /// <summary>
    /// Compute the position of a point compared to the line segment.
    /// </summary>
    /// <param name="point">The point to compute the position from.</param>
    /// <returns>A value inferior to 0 if the point is positioned before the segment start,
    /// between 0 and 1 if it is positioned within the segment,</br>
    /// and superior to 1 if it after the end of the segment.</returns>
    public float GetProgressOf(Vector2 point)
    {
        var end = this.start + this.vector;
        // For a vertical segment progress uses y, since x does not change along it.
        if (this.vector.x == 0)
        {
            return LOSUtilities.InverseLerpUnclamped(this.start.y, end.y, point.y);
        }
        return LOSUtilities.InverseLerpUnclamped(this.start.x, end.x, point.x);
    }

    /// <inheritdoc cref="Line.IntersectionWith(Line)"/>
    public override Intersection2D IntersectionWith(Line line)
    {
        var res = base.IntersectionWith(line);
        switch (res.type)
        {
            case Intersection2D.Type.None:
            case Intersection2D.Type.Infinite:
                return res;
            case Intersection2D.Type.Single:
                var intersectionPoint = res.points[0];
                var progress = this.GetProgressOf(intersectionPoint);
                // A Single point from the line test is kept only when it lies within this segment,
                // ends included.
                if (0 <= progress && progress <= 1)
                {
                    return res;
                }
                return Intersection2D.None();
            default:
                throw new System.ApplicationException("This case should not happen.");
        }
    }

    /// <summary>
    /// Find the intersection between the segment and another segment.
    /// </summary>
    /// <param name="segment">The line from which the interserction needs to be found.</param>
    /// <returns>The intersection between the two lines.</returns>
    /// <remarks>If the segments are parallel, infinite intersections are found.</remarks>
    public Intersection2D IntersectionWith(Segment segment)
    {
        var res = this.IntersectionWith((Line)segment);
        switch (res.type)
        {
            case Intersection2D.Type.None:
            case Intersection2D.Type.Infinite:
                return res;
            case Intersection2D.Type.Single:
                var intersectionPoint = res.points[0];
                var progress = this.GetProgressOf(intersectionPoint);
                if (0 <= progress && progress <= 1)
                {
                    // After the check on this segment, the check along the other segment is done
                    // from its side.
                    return segment.IntersectionWith((Line)this);
                }
                return Intersection2D.None();
            default:
                throw new System.ApplicationException("This case should not happen.");
        }
    }
}
