using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Infinite two dimensional line.
/// </summary>
public class Line
{
    /// <summary>
    /// The starting point of the line.
    /// </summary>
    public Vector2 start;
    /// <summary>
    /// Never zero, since the setter throws, so direction is always defined.
    /// </summary>
    private Vector2 _vector;
    /// <summary>
    /// The normalized vector that gives the line its direction.
    /// </summary>
    public Vector2 direction
    {
        get
        {
            return this._vector.normalized;
        }
    }
    /// <summary>
    /// The vector that gives the line its direction.
    /// </summary>
    public Vector2 vector
    {
        get
        {
            return this._vector;
        }
        set
        {
            if(value.sqrMagnitude == 0)
            {
                // ArgumentNullException is thrown for a zero vector.
                throw new ArgumentNullException("A line vector should not be null");
            }
            this._vector = value;
        }
    }

    /// <summary>
    /// Create an infinite two dimensional line, given a starting point and a direction vector.
    /// </summary>
    /// <param name="start">The lines starting point.</param>
    /// <param name="vector">The lines direction vector.</param>
    public Line(Vector2 start, Vector2 vector)
    {
        this.start = start;
        this.vector = vector;
    }
    /// <summary>
    /// Create an infinite two dimensional line, given two points.
    /// </summary>
    /// <param name="start">The lines starting point.</param>
    /// <param name="end">The lines ending point.</param>
    public static Line WithPoints(Vector2 start, Vector2 end)
    {
        return new Line(start, end - start);
    }

    /// <summary>
    /// Check whether or not two lines are parallel.
    /// </summary>
    /// <param name="other">The line to check.</param>
    /// <returns>True if the lines are parallel. False otherwise.</returns>
    public bool IsParallelTo(Line other)
    {
        // The cross product of the two directions is zero for parallel lines.
        return Mathf.Abs(this.direction.x * other.direction.y - this.direction.y * other.direction.x) < 1e-6f;
    }

    /// <summary>
    /// Find the intersection between the line and another line.
    /// </summary>
    /// <param name="other">The line from which the interserction needs to be found.</param>
    /// <returns>The intersection between the two lines.</returns>
    /// <remarks>If the lines are parallel, infinite intersections are found.</remarks>
    public virtual Intersection2D IntersectionWith(Line other)
    {
        if(this.IsParallelTo(other))
        {
            return Intersection2D.Infinite();
        }

        // Solves start + t * vector on the other line with 2D cross products.
        var cross = this.vector.x * other.vector.y - this.vector.y * other.vector.x;
        var dX = other.start.x - start.x;
        var dY = other.start.y - start.y;
        var t = (dX * other.vector.y - dY * other.vector.x) / cross;
        return Intersection2D.Single(this.start + this.vector * t);
    }

    /// <summary>
    /// Find the intersections between the line and a circle centered in the referential origin.
    /// </summary>
    /// <param name="radius">The radius of the circle.</param>
    /// <returns><inheritdoc cref="Intersection2D"/></returns>
    public Vector2[] IntersectionsWithCircle(float radius = 1f)
    {
        // direction is a unit vector, so a is 1; the circle is centred on the origin.
        var a = this.direction.x * this.direction.x + this.direction.y * this.direction.y;
        var b = 2 * (this.start.x * this.direction.x + this.start.y * this.direction.y);
        var c = this.start.sqrMagnitude - radius * radius;

        return LOSUtilities.SolveEquation(a, b, c)
            .Select(solution => this.start + this.direction * solution)
            .ToArray();
    }

    /// <summary>
    /// Creates the orthogonal line that starts from the same origin point.
    /// </summary>
    /// <returns>The line orthogonal to the current line, starting from the same origin point.</returns>
    public Line GetOrthogonal()
    {
        // Rotates the unit direction by -90°: (x, y) becomes (y, -x).
        return new Line(this.start, new Vector2(this.direction.y, -this.direction.x));
    }
    /// <summary>
    /// Fetch the absolute angle of the line relative to the abscissa.
    /// </summary>
    /// <returns>Absolute angle of the line.</returns>
    public float GetAbsoluteAngle()
    {
        // Maps the signed angle into [0, 360); -90 becomes 270.
        var angle = Vector2.SignedAngle(new Vector2(1, 0), this.direction);
        if (angle >= 0)
            return angle;
        return 360 + angle;
    }
    /// <summary>
    /// Fetch the slope of the line.
    /// </summary>
    /// <returns>Slope of the line</returns>
    public float GetSlope()
    {
        // Infinite or NaN for a vertical line.
        return this.direction.y / this.direction.x;
    }
    /// <summary>
    /// Fetch the ordinate to origin of the line.
    /// </summary>
    /// <returns>Ordinate to origin of the line.</returns>
    public float GetYWhenXIs0()
    {
        return this.start.y - this.GetSlope() * this.start.x;
    }
    /// <summary>
    /// Find the ordinate of the line, given a specific abscissa.
    /// </summary>
    /// <param name="x">Abscissa to find the ordinate from.</param>
    /// <returns>Ordinate corresponding to the provided abscissa.</returns>
    public float GetY(float x)
    {
        return this.GetSlope() * x + this.GetYWhenXIs0();
    }
}
