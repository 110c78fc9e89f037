using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Utility methods for numeric and geometric operations.
/// </summary>
public static class LOSUtilities
{

    /// <summary>
    /// Solves the equation of the form ax^2 + bx + c in R.
    /// </summary>
    /// <param name="a">Quadratic coefficient.</param>
    /// <param name="b">Linear coefficient.</param>
    /// <param name="c">Constant.</param>
    /// <returns>Solutions to the equation</returns>
    public static float[] SolveEquation(float a, float b, float c)
    {
        // Gives no root for a negative discriminant and one root when it is exactly zero; a equal
        // to zero divides by zero.
        var disc = b * b - 4f * a * c;
        if (disc < 0)
            return new float[0];
        if (disc == 0)
            return new float[] { -b / (2 * a) };
        return new float[]
        {
                (-b - Mathf.Sqrt(disc)) / (2 * a),
                (-b + Mathf.Sqrt(disc)) / (2 * a),
        };
    }

    /// <summary>
    /// Normalizes a degree angle into the range [0, 360).
    /// </summary>
    /// <param name="angle">The degree angle to normalize.</param>
    /// <returns>The angle expressed in degree.</returns>
    public static float AbsoluteAngleDeg(float angle)
    {
        // Adds 360 until the angle is not negative, then takes the remainder; -370 gives 350.
        while (angle < 0f)
        {
            angle += 360f;
        }
        return angle % 360;
    }
    public static int AbsoluteAngleDeg(int angle)
    {
        while (angle < 0)
        {
            angle += 360;
        }
        return angle % 360;
    }

    /// <summary>
    /// Convert a direction Vector3 to an absolute angle in degree.
    /// </summary>
    /// <remarks>
    /// Similar to <code>Vector3.Signed Angle(Vector3.right, vector, Vector3.up)</code>
    /// </remarks>
    /// <param name="vector">The vector to transform into an absolute angle.</param>
    /// <returns>The angle expressed in degree.</returns>
    public static float AbsoluteAngleXZ(this Vector3 vector)
    {
        var angle = Vector3.SignedAngle(Vector3.right, vector, Vector3.up);

        // A result of exactly 0 becomes 360, so the range is (0, 360].
        return angle > 0.0f ? angle : 360.0f + angle;
    }

    public static float AbsoluteAngleXY(this Vector3 vector)
    {
        var angle = Vector3.SignedAngle(Vector3.right, vector, Vector3.forward);

        return angle > 0.0f ? angle : 360.0f + angle;
    }

    public static List<GameObject> SphereRaycastFromTo(Vector3 start, Vector3 destination, float radius, Predicate<Collider> filter)
    {
        var difference = destination - start;
        // Casts along the whole path from start to destination; the filter then decides which hit
        // colliders are kept.
        var hits = Physics.SphereCastAll(start, radius, difference.normalized, difference.magnitude);
        var results = new List<GameObject>();
        foreach(var hit in hits)
        {
            if(filter(hit.collider))
            {
                results.Add(hit.collider.gameObject);
            }
        }
        return results;
    }

    public static float InverseLerpUnclamped(float a, float b, float val)
    {
        // Returns 0 when both ends are equal, to avoid dividing by zero.
        if (b == a)
        {
            return 0;
        }
        return (val - a) / (b - a) ;
    }
}
