/*
 * Extension helpers for Vector2: projecting a point onto a line, converting a heading to a 0 to
 * 360 angle, and lifting to a Vector3 in the XZ or XY plane.
 */
using UnityEngine;

public static class Vector2Extras
{
    public static Vector2 ProjectOnLine(this Vector2 that, Vector2 a, Vector2 b)
    {
        Vector2 AB_normalized = (b - a).normalized;
        Vector2 AP_vector = that - a;

        Vector2 proj = Vector2.Dot(AP_vector, AB_normalized) * AB_normalized;

        return a + proj;
    }

    public static Vector2 ProjectOnLineDir(this Vector2 that, Vector2 a, Vector2 lineDir)
    {
        Vector2 AP_vector = that - a;

        // lineDir is used as given, so the result is the orthogonal projection only when lineDir
        // has unit length.
        Vector2 proj = Vector2.Dot(AP_vector, lineDir) * lineDir;

        return a + proj;
    }

    /// <summary>
    /// Return angle between north and current vector direction on XZ plane, between [0;360]
    /// </summary>
    public static float AbsoluteAngleXZ(this Vector2 that)
    {
        float angle = Vector2.SignedAngle(new Vector2(0f, 1f), that);
        // SignedAngle is positive counter-clockwise within -180..180. So (1,0), at -90 from north,
        // maps to 270.
        return (angle >= 0) ? angle : 360.0f + angle;
    }

    public static Vector3 XYtoXZ(this Vector2 that)
    {
        return new Vector3(that.x, 0, that.y);
    }

    public static Vector3 XYtoXY(this Vector2 that)
    {
        return new Vector3(that.x, that.y, 0);
    }
}
