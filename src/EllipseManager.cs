/*
 * Computes, from per-degree patient tables, how far the patient can reach in each direction. When
 * controllers are not used to play, it draws two closed outlines around the game area every frame:
 * the patient's capacity and the effort-scaled objective. On the four axes a table value is used
 * directly. Between axes, the radius comes from where a ray from the origin meets an ellipse whose
 * x and y axes are the values at the neighbouring axes. Every value is divided by
 * TheoryMaxOfMaxCapability, so a value of 1 is drawn at m_gameAreaRadius. GetEllipseRadius is a
 * separate linear blend of four fixed radii.
 */
using UnityEngine;

public class EllipseManager : MonoBehaviour
{
    private static EllipseManager _instance;

    public static EllipseManager Instance { get { return _instance; } }

    [SerializeField] private LineRenderer m_capacityLineRenderer;
    [SerializeField] private LineRenderer m_objectifLineRenderer;

    void Start()
    {
        if (!Variables.Instance.m_useControllerToPlay)
        {
            DrawEllipses();
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Update()
    {
        // Outlines are hidden in controller mode and otherwise redrawn every frame, so table
        // changes show up at once.
        m_capacityLineRenderer.enabled = !Variables.Instance.m_useControllerToPlay;
        m_objectifLineRenderer.enabled = !Variables.Instance.m_useControllerToPlay;

        if (!Variables.Instance.m_useControllerToPlay)
        {
            DrawEllipses();
        }
    }

    private void DrawEllipses()
    {
        // 361 points: one sample per degree plus a copy of the first point to close the loop.
        Vector3[] pointsObjectif = new Vector3[360 + 1];
        Vector3[] pointsPatient = new Vector3[360 + 1];

        for (int i = 0; i < 360; i++)
        {
            Vector2 vectCap = GetPatientCapacityReachableAt2(i);
            Vector2 vectEff = GetMaxReachableAt2(i);
            // Points lie in the XY plane around m_gameAreaCenter and are pushed +z by 0.07 for
            // capacity and 0.04 for the objective, which draws the two outlines at different
            // depths.
            pointsPatient[i] = GameplayVariables.m_gameAreaCenter + (new Vector3(vectCap.x, vectCap.y, 0) * GameplayVariables.m_gameAreaRadius) + (Vector3.forward * 0.07f);
            pointsObjectif[i] = GameplayVariables.m_gameAreaCenter + (new Vector3(vectEff.x, vectEff.y, 0) * GameplayVariables.m_gameAreaRadius) + (Vector3.forward * 0.04f);
        }
        pointsPatient[360] = pointsPatient[0];
        pointsObjectif[360] = pointsObjectif[0];

        m_capacityLineRenderer.SetPositions(pointsPatient);
        m_objectifLineRenderer.SetPositions(pointsObjectif);
    }

    public static float GetEllipseRadius(float angle, float radius_front = 8.0f, float radius_right = 8.0f, float radius_rear = 4.5f, float radius_left = 8)
    {
        // Maps the angle into [0,360): C# % keeps the sign, so -30 % 360 is -30 and the loop lifts
        // it to 330.
        angle %= 360;
        while (angle < 0) { angle += 360; }
        // Each quadrant blends linearly between two neighbouring radii. With the defaults, 45°
        // gives Lerp(8, 8, 0.5) = 8 and 225° gives Lerp(8, 4.5, 0.5) = 6.25.
        if (angle >= 0 && angle < 90)
        {   //right-front
            return Mathf.Lerp(radius_right, radius_front, (angle / 90.0f));
        }
        else if (angle >= 90 && angle < 180)
        {   //front-left
            return Mathf.Lerp(radius_front, radius_left, ((angle - 90) / 90.0f));
        }
        else if (angle >= 180 && angle < 270)
        {   //left-rear
            return Mathf.Lerp(radius_left, radius_rear, ((angle - 180) / 90.0f));
        }
        else
        {   //rear-right
            return Mathf.Lerp(radius_rear, radius_right, ((angle - 270) / 90.0f));
        }
    }

    public static Vector2 GetMaxReachableAt2(int degrees)
    {
        // Input must be -360 or more: one +360 followed by % 360 brings it into 0..359, so -30
        // becomes 330 and 400 becomes 40.
        if (degrees < 0)
        {
            degrees += 360;
        }
        degrees %= 360;
        float rad = (degrees * Mathf.PI / 180f);

        // On an axis the direction is scaled by effort × capability at that degree, divided by the
        // theoretical maximum.
        if (degrees % 90 == 0)
        {
            return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * ((Variables.Instance.PatientEffort[degrees] * Variables.Instance.PatientCapability[degrees]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        // At 30°, lower is 0 and upper is 90, so the 0° value goes to x and the 90° value to y. At
        // 120°, lower is 90 and upper is 180, so the else branch swaps them to keep the 180° value
        // on x and the 90° value on y.
        int lowerAxis = Mathf.FloorToInt(degrees / 90.0f) * 90;
        int upperAxis = Mathf.CeilToInt(degrees / 90.0f) * 90;

        Ellipse2D ellipse;
        if (lowerAxis % 180 == 0)
        {
            // % 360 maps an upper axis of 360 back to index 0 for angles between 270 and 360; at
            // 300°, x takes index 0 and y takes index 270.
            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.PatientEffort[lowerAxis % 360] * Variables.Instance.PatientCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.PatientEffort[upperAxis % 360] * Variables.Instance.PatientCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        else
        {

            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.PatientEffort[upperAxis % 360] * Variables.Instance.PatientCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.PatientEffort[lowerAxis % 360] * Variables.Instance.PatientCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }


        // The segment runs 100 units from the centre along the direction. For any ellipse with
        // axes under 100 it crosses the outline once, and points[0] is that crossing.
        Segment segment = Segment.WithPoints(new Vector2(0, 0),               //begin of the segment
                                                        new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 100.0f);  //end of the segment

        // A zero axis makes the ellipse degenerate, so the origin is returned without
        // intersecting.
        if (ellipse.xAxis == 0 || ellipse.yAxis == 0)
        {
            return new Vector2(0, 0);
        }
        return ellipse.IntersectionsWithSegment(segment).points[0];
    }

    /// <summary>
    /// Same method as GetMaxReachableAt2 but using capability alone, without the effort factor;
    /// this feeds the capacity outline.
    /// </summary>
    public static Vector2 GetPatientCapacityReachableAt2(int degrees)
    {
        if (degrees < 0)
        {
            degrees += 360;
        }
        degrees %= 360;
        float rad = (degrees * Mathf.PI / 180f);

        if (degrees % 90 == 0)
        {
            return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * ((Variables.Instance.PatientCapability[degrees]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        int lowerAxis = Mathf.FloorToInt(degrees / 90.0f) * 90;
        int upperAxis = Mathf.CeilToInt(degrees / 90.0f) * 90;

        Ellipse2D ellipse;
        if (lowerAxis % 180 == 0)
        {
            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.PatientCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.PatientCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        else
        {

            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.PatientCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.PatientCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }


        Segment segment = Segment.WithPoints(new Vector2(0, 0),               //begin of the segment
                                                        new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 100.0f);  //end of the segment

        if (ellipse.xAxis == 0 || ellipse.yAxis == 0)
        {
            return new Vector2(0, 0);
        }
        return ellipse.IntersectionsWithSegment(segment).points[0];
    }
    /// <summary>
    /// Same method again on TheoryMaxCapability, in the same normalised units.
    /// </summary>
    public static Vector2 GetTheoricalReachableAt2(int degrees)
    {
        if (degrees < 0)
        {
            degrees += 360;
        }
        degrees %= 360;
        float rad = (degrees * Mathf.PI / 180f);

        if (degrees % 90 == 0)
        {
            return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * ((Variables.Instance.TheoryMaxCapability[degrees]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        int lowerAxis = Mathf.FloorToInt(degrees / 90.0f) * 90;
        int upperAxis = Mathf.CeilToInt(degrees / 90.0f) * 90;

        Ellipse2D ellipse;
        if (lowerAxis % 180 == 0)
        {
            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.TheoryMaxCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.TheoryMaxCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }
        else
        {

            ellipse = new Ellipse2D(new Vector2(0, 0),
                                                                       (Variables.Instance.TheoryMaxCapability[upperAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability,
                                                                       (Variables.Instance.TheoryMaxCapability[lowerAxis % 360]) / Variables.Instance.TheoryMaxOfMaxCapability);
        }


        Segment segment = Segment.WithPoints(new Vector2(0, 0),               //begin of the segment
                                                        new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 100.0f);  //end of the segment

        if (ellipse.xAxis == 0 || ellipse.yAxis == 0)
        {
            return new Vector2(0, 0);
        }
        return ellipse.IntersectionsWithSegment(segment).points[0];
    }
}
