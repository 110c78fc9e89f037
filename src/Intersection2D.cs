using UnityEngine;

/// <summary>
/// Represents the intersection between a specific type of geometric objects.
/// </summary>
public struct Intersection2D
{
    /// <summary>
    /// Represents the possible cases of intersection between geometric objects.
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// The objects don't intersect.
        /// </summary>
        None,
        /// <summary>
        /// The objects intersect in a single point.
        /// </summary>
        Single,
        /// <summary>
        /// The objects intersect in multiple points.
        /// </summary>
        Multiple,
        /// <summary>
        /// The objects intersect infinitely (e.g. Two lines that lie on the same trajectory). 
        /// </summary>
        Infinite,
    }

    /// <summary>
    /// The type of intersection.
    /// </summary>
    public Type type;
    /// <summary>
    /// The intersection points.
    /// </summary>
    public Vector2[] points;

    /// <summary>
    /// Create an instance of an object that doesn't intersect.
    /// </summary>
    /// <returns>An Intersection2D instance corresponding to the case where the geometric objects don't intersect at all.</returns>
    public static Intersection2D None()
    {
        // An empty array rather than null, so callers can always read points.
        return new Intersection2D()
        {
            type = Type.None,
            points = new Vector2[0],
        };
    }
    /// <summary>
    /// Create an instance of an object that intersects an infinite amount of times.
    /// </summary>
    /// <returns>An Intersection2D instance corresponding to the case where the geometric objects intersect an infinite amount of times.</returns>
    public static Intersection2D Infinite()
    {
        return new Intersection2D()
        {
            type = Type.Infinite,
            points = new Vector2[0],
        };
    }
    /// <summary>
    /// Create an instance of an object that intersects at a specific point.
    /// </summary>
    /// <param name="intersectionPoint">Point where the objects intersect.</param>
    /// <returns>An Intersection2D instance corresponding to the case where the geometric objects intersect at a specific point.</returns>
    public static Intersection2D Single(Vector2 intersectionPoint)
    {
        return new Intersection2D()
        {
            type = Type.Single,
            points = new Vector2[] { intersectionPoint },
        };
    }
    /// <summary>
    /// Create an instance of an object that intersects in a specific amount of different points.
    /// </summary>
    /// <param name="intersections">Points where the objects intersect.</param>
    /// <returns>An Intersection2D instance corresponding to the case where the geometric objects intersect with several points.</returns>
    public static Intersection2D Multiple(Vector2[] intersections)
    {
        return new Intersection2D()
        {
            type = Type.Multiple,
            points = intersections,
        };
    }
    /// <summary>
    /// Create an instance of an object that intersects with a variable amount of points.
    /// </summary>
    /// <param name="intersections">Points where the objects intersect.</param>
    /// <returns>An Intersection2D instance corresponding to the case where the geometric objects intersect with a variable number of points.</returns>
    public static Intersection2D Auto(Vector2[] intersections)
    {
        // Picks the kind from the count: 0 gives None, 1 gives Single, more gives Multiple with
        // the same array.
        switch(intersections.Length)
        {
            case 0:
                return Intersection2D.None();
            case 1:
                return Intersection2D.Single(intersections[0]);
            default:
                return Intersection2D.Multiple(intersections);
        }
    }
}
