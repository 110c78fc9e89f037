using System.Linq;
using UnityEngine;

/// <summary>
/// Two dimensional ellipse.
/// </summary>
public class Ellipse2D
{
    /// <summary>
    /// Center of the ellipse.
    /// </summary>
    public Vector2 center;
    private float _xAxis;
    private float _yAxis;
    /// <summary>
    /// X-axis of the ellipse.
    /// </summary>
    public float xAxis
    {
        get
        {
            return this._xAxis;
        }
        set
        {
            this._xAxis = Mathf.Abs(value);
        }
    }
    /// <summary>
    /// Y-axis of the ellipse.
    /// </summary>
    public float yAxis
    {
        get
        {
            return this._yAxis;
        }
        set
        {
            this._yAxis = Mathf.Abs(value);
        }
    }

    /// <summary>
    /// Create a two dimensional ellipse.
    /// </summary>
    /// <param name="center">Center of the ellipse.</param>
    /// <param name="xAxis">Horizontal axis of the ellipse.</param>
    /// <param name="yAxis">Vertical axis of the ellipse.</param>
    public Ellipse2D(Vector2 center, float xAxis, float yAxis)
    {
        this.center = center;
        this.xAxis = xAxis;
        this.yAxis = yAxis;
    }

    /// <summary>
    /// Checks whether the elliplse contains a particular point.
    /// </summary>
    /// <param name="point">Point to check for.</param>
    /// <returns>True if the point is contained within the ellipse, false otherwise.</returns>
    public bool Contains(Vector2 point)
    {
        point -= this.center;
        return point.x * point.x / (this.xAxis * this.xAxis) + point.y * point.y / (this.yAxis * this.yAxis) - 1 <= 0;
    }

    /// <summary>
    /// Find the intersection points between the ellipse and a line.
    /// </summary>
    /// <param name="line">Line that might intersect the circle.</param>
    /// <returns>The intersection result between the ellipse and the line.</returns>
    public Intersection2D IntersectionsWithLine(Line line)
    {
        // A flat ellipse is handled as a point or as a segment along the remaining axis, because
        // the quadratic below would divide by zero.
        if(this.xAxis == 0 && this.yAxis == 0)
        {
            // The line passes through the centre when the centre lies along its direction.
            var offset = this.center - line.start;
            if(Mathf.Abs(offset.x * line.direction.y - offset.y * line.direction.x) < 1e-6f)
            {
                return Intersection2D.Single(this.center);
            }
            return Intersection2D.None();
        }
        if(this.xAxis == 0)
        {
            var vector = new Vector2(0, this.yAxis * 2);
            return new Segment(this.center - vector / 2, vector).IntersectionWith(line);
        }
        if(this.yAxis == 0)
        {
            var vector = new Vector2(this.xAxis * 2, 0);
            return new Segment(this.center - vector / 2, vector).IntersectionWith(line);
        }

        var sqrYAxis = this.yAxis * this.yAxis;
        var sqrXAxis = this.xAxis * this.xAxis;
        // The line is taken relative to center. The slope is infinite for a vertical line, so the
        // coefficients below are not finite.
        var local = new Line(line.start - this.center, line.vector);
        var a = local.GetSlope();
        var b = local.GetYWhenXIs0();
        // Putting y = a x + b into x²/X² + y²/Y² = 1 and multiplying by X²Y² gives (X²a²+Y²)x² +
        // 2X²ab x + X²(b²−Y²) = 0.
        var p = sqrXAxis * a * a + sqrYAxis;
        var q = 2 * sqrXAxis * a * b;
        var r = sqrXAxis * (b * b - sqrYAxis);
        // The points are moved back from the ellipse's frame.
        var result = LOSUtilities.SolveEquation(p, q, r)
            .Select(x => new Vector2(x, local.GetY(x)) + this.center)
            .ToArray();
        return Intersection2D.Auto(result);
    }

    /// <summary>
    /// Find the intersection points between the ellipse and a segment.
    /// </summary>
    /// <param name="segment">Segment that might intersect the ellipse.</param>
    /// <returns>The intersection result between the ellipse and the segment.</returns>
    public Intersection2D IntersectionsWithSegment(Segment segment)
    {
        var res = this.IntersectionsWithLine(segment);
        switch(res.type)
        {
            case Intersection2D.Type.None:
                return res;
            case Intersection2D.Type.Single:
            case Intersection2D.Type.Multiple:
                // Keeps only the points whose progress along the segment lies between 0 and 1,
                // ends included.
                return Intersection2D.Auto(res.points.Where(point =>
                {
                    var progress = segment.GetProgressOf(point);
                    return 0 <= progress && progress <= 1;
                }).ToArray());
            default:
                throw new System.ApplicationException("This case should not happen.");
        }
    }

    /// <inheritdoc cref="Object.ToString"/>
    public override string ToString()
    {
        return string.Format("Ellipse with center={0}, x-axis={1}, yAxis={2}", this.center, this.xAxis, this.yAxis);
    }
}
