using UnityEngine;

/// <summary>
/// Two dimensional circle.
/// </summary>
public struct Circle2D
{
    /// <summary>
    /// Center of the circle.
    /// </summary>
    public Vector2 center;
    /// <summary>
    /// Kept non-negative: the setter and the constructor store the absolute value.
    /// </summary>
    private float _radius;
    /// <summary>
    /// Radius of the circle.
    /// </summary>
    public float radius
    {
        get
        {
            return this._radius;
        }
        set
        {
            this._radius = Mathf.Abs(value);
        }
    }

    /// <summary>
    /// Create a two dimensional circle.
    /// </summary>
    /// <param name="center">Center of the circle.</param>
    /// <param name="radius">Radius of the circle.</param>
    public Circle2D(Vector2 center, float radius = 1f)
    {
        this.center = center;
        this._radius = Mathf.Abs(radius);
    }

    /// <summary>
    /// Checks whether the circle contains a particular point.
    /// </summary>
    /// <param name="point">Point to check for.</param>
    /// <returns>True if the point is contained within the circle, false otherwise.</returns>
    public bool Contains(Vector2 point)
    {
        // Compares squares to avoid a square root; points on the edge count as inside.
        var sqrDist = (point - this.center).sqrMagnitude;
        var sqrRadius = this.radius * this.radius;
        return sqrDist <= sqrRadius;
    }
}
