/*
 * Static helpers for angles in degrees, time-based easing factors, and small geometry queries. The
 * clamping functions reduce all angles to [0, 360) with BaseAngle, handle ranges that wrap through
 * 0, and return the caller's raw boundary or input values instead of the normalised ones.
 * InterpolateFactor maps elapsed time to a 0..1 factor using a linear curve or quadratic ease-in,
 * ease-out or both.
 */
using UnityEngine;

public class CMathHelper
{
    /// <summary>
    /// The value 1e37 is below float.MaxValue, which is about 3.4e38.
    /// </summary>
    public const float FLT_MAX = 1e+37f;

    /// <summary>
    /// Shifts by whole turns into [0, 360). For example, -30 becomes 330 and 725 becomes 5. The
    /// loop count grows with the input's size.
    /// </summary>
    public static float BaseAngle(float angle)
    {
        while (angle < 0f) angle += 360f;
        while (angle >= 360f) angle -= 360f;

        return angle;
    }

    /// <summary>
    /// When min &lt; max the allowed range is [min, max]. Otherwise the range wraps through 0: with
    /// min 300 and max 60, the angle 10 is inside and 200 is outside. When min equals max, the wrap
    /// test can never fail, so every angle counts as inside.
    /// </summary>
    static float ClampBaseAngleToRange(float b_angle, float b_min_angle, float b_max_angle, float angle, float min_angle, float max_angle)
    {
        bool b_in_Range = false;

        if (b_min_angle < b_max_angle && (b_angle >= b_min_angle && b_angle <= b_max_angle))
            b_in_Range = true;
        else if (!(b_min_angle < b_max_angle) && !(b_angle < b_min_angle && b_angle > b_max_angle))
            b_in_Range = true;

        if (!b_in_Range)
        {
            // An angle outside the range snaps to the nearer boundary by shortest signed
            // difference, and ties go to max. For range 300..60 and angle 200: the distance to 300
            // is 100 and the distance to 60 is 140, so min_angle is returned.
            float delta1 = Mathf.DeltaAngle(b_angle, b_min_angle);
            float delta2 = Mathf.DeltaAngle(b_angle, b_max_angle);

            if (Mathf.Abs(delta1) < Mathf.Abs(delta2))
                return min_angle;
            else
                return max_angle;
        }

        // Inside the range, the caller's angle is returned as given, not normalised.
        return angle;
    }

    /// <summary>
    /// Example: angle -30, min -45, max 45 normalise to 330, 315 and 45. That is a wrapped range,
    /// 330 is inside it, and the result is -30.
    /// </summary>
    public static float ClampAngleToRange(float angle, float min_angle, float max_angle)
    {
        float b_angle = BaseAngle(angle);
        float b_min_angle = BaseAngle(min_angle);
        float b_max_angle = BaseAngle(max_angle);

        return ClampBaseAngleToRange(b_angle, b_min_angle, b_max_angle, angle, min_angle, max_angle);
    }

    /// <summary>
    /// Clamps angle + angle_delta, but first catches a step that would sweep past the boundary in
    /// the direction of motion, which a plain end-point test would miss.
    /// </summary>
    public static float ClampChangingAngleToRange(float angle, float angle_delta, float min_angle, float max_angle)
    {
        float b_angle = BaseAngle(angle);
        float b_min_angle = BaseAngle(min_angle);
        float b_max_angle = BaseAngle(max_angle);

        if (angle_delta > 0)
        {
            // Upward distance to max, normalised into [0, 360). With angle 40, max 45 and delta 10
            // the distance is 5, and since 10 > 5 the result is max_angle.
            float delta = Mathf.DeltaAngle(b_angle, b_max_angle);
            float b_delta = BaseAngle(delta);

            if (angle_delta > b_delta)
                return max_angle;
        }
        else // angle_delta <= 0:
        {
            // For downward motion, b_delta - 360 is the signed distance down to min, in (-360, 0].
            // With angle 10, min 0 and delta -20: DeltaAngle gives -10, BaseAngle gives 350, and
            // 350 - 360 = -10. Since -20 < -10, min_angle is returned.
            float delta = Mathf.DeltaAngle(b_angle, b_min_angle);
            float b_delta = BaseAngle(delta);

            if (angle_delta < b_delta - 360f)
                return min_angle;
        }

        // If no boundary was crossed, the resulting angle gets the ordinary range test, and the
        // unnormalised sum is returned when it is inside.
        return ClampBaseAngleToRange(BaseAngle(b_angle + angle_delta), b_min_angle, b_max_angle, angle + angle_delta, min_angle, max_angle);
    }

    /// <summary>
    /// Times at or past the end give 1, and times at or before 0 give 0. The end check comes first,
    /// so a zero totaltime returns 1 without dividing. A dynamics value of 0 or any unlisted value
    /// is linear.
    /// </summary>
    public static float InterpolateFactor(float acttime,float totaltime,int dynamics)
    {
        if (acttime >= totaltime)
            return 1f;
        if (acttime <= 0f)
            return 0f;

        switch (dynamics)
        {
            case 3:
                return InterpolateFactorDynamic(acttime, totaltime);

            // Ease-in: quadratic for the first third, then linear. The two pieces meet at 2/9 for
            // any totaltime. With totaltime 3: t = 0.5 gives 0.25 / 2.25 / 2 ≈ 0.056, and t = 2
            // gives 0.222 + 0.778 × 0.5 ≈ 0.611.
            case 1:
            {
                float halftime = totaltime / 2f;
                float fasttime = totaltime / 3f;

                if (acttime < fasttime)
                {
                    float zahler = (acttime * acttime);
                    float nenner = (halftime * halftime);

                    return (zahler / nenner) / 2f;
                }

                float startfact = ((fasttime * fasttime) / (halftime * halftime)) / 2f;

                return startfact + (1f - startfact) * ((acttime - fasttime) / (totaltime - fasttime));
            }

            // Ease-out, the mirror of case 1: linear up to 7/9 at two thirds of the time, then a
            // quadratic that flattens into 1.
            case 2:
            {
                float halftime = totaltime / 2f;
                float fasttime = totaltime / 3f;

                if (acttime > 2f * fasttime)
                {
                    acttime = totaltime - acttime;
                    float zahler = (acttime * acttime);
                    float nenner = (halftime * halftime);

                    return 1f - ((zahler / nenner) / 2f);
                }

                float endfact = 1f - (((fasttime * fasttime) / (halftime * halftime)) / 2f);

                return endfact * (acttime / (totaltime - fasttime));
            }

            case 0:
            default:
                return acttime / totaltime;
        }
    }

    /// <summary>
    /// Ease-in-out: quadratic up to 2/9 in the first third, linear from 2/9 to 7/9 in the middle
    /// third, and a quadratic from 7/9 up to 1 in the last third. With alltime 3 and t = 1.5 the
    /// result is 0.222 + 0.556 × 0.5 = 0.5.
    /// </summary>
    static float InterpolateFactorDynamic(float acttime,float alltime)
    {
        float halftime = alltime / 2f;
        float fasttime = alltime / 3f;

        if (acttime < fasttime)
        {
            float zahler = (acttime * acttime);
            float nenner = (halftime * halftime);

            return (zahler / nenner) / 2f;
        }
        if (acttime > 2f * fasttime)
        {
            acttime = alltime - acttime;
            float zahler = (acttime * acttime);
            float nenner = (halftime * halftime);

            return 1f - ((zahler / nenner) / 2f);
        }
        else
        {
            float zahler1 = (fasttime * fasttime);
            float nenner1 = (halftime * halftime);
            float currfact1 = (zahler1 / nenner1) / 2f;

            float zahler2 = (fasttime * fasttime);
            float nenner2 = (halftime * halftime);
            float currfact2 = 1f - ((zahler2 / nenner2) / 2f);

            return currfact1 + (currfact2 - currfact1) * ((acttime - fasttime) / (alltime - 2f * fasttime));
        }
    }

    /// <summary>
    /// Returns the minimum distance from a Vector3 and a line. The distance is calculated as the distance from the point to its projection
    /// onto the line. The line equation is z=R0+t*Rd, where R0 is the origin of the line in space, Rd is the direction vector and t is a scalar.
    /// t is chosen so that the vector from the point on the line to the given point is orthogonal to the line.
    /// </summary>
    /// <param name="lineOrigin">The origin of the vector R0</param>
    /// <param name="lineDirection">The direction vector Rd</param>
    /// <param name="point">The given point</param>
    public static float GetDistanceBetweenLineAndPoint(Vector3 lineOrigin, Vector3 lineDirection, Vector3 point)
    {
        float ds = -Vector3.Dot(lineDirection, point);
        // lineDirection need not be unit length, but it must be nonzero, because t divides by its
        // squared length.
        float t = -(Vector3.Dot(lineDirection, lineOrigin) + ds) / Vector3.Dot(lineDirection, lineDirection);

        Vector3 pointOnLine = lineOrigin + lineDirection * t;

        return (point - pointOnLine).magnitude;
    }

    /// <summary>
    /// Only x and y of circlePos are used, and z is ignored. A point exactly on the rim counts as
    /// inside. Comparing squared distances avoids a square root.
    /// </summary>
    public static bool IsPointInCircle(Vector2 pointPos, Vector3 circlePos, float circleRadius)
    {
        // if point is in circle => true; else false
        if ((pointPos.x - circlePos.x) * (pointPos.x - circlePos.x) + (pointPos.y - circlePos.y) * (pointPos.y - circlePos.y) <= (circleRadius * circleRadius))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// The angle is measured from +x toward +y. The result has length radius, so 90 degrees with
    /// radius 2 gives about (0, 2).
    /// </summary>
    public static Vector2 GetUnitOncircle(float angleDegrees, float radius)
    {
        float _x = 0f;
        float _y = 0f;
        float angleRadians = 0f;
        angleRadians = angleDegrees * Mathf.PI / 180.0f;
        _x = radius * Mathf.Cos(angleRadians);
        _y = radius * Mathf.Sin(angleRadians);

        return new Vector2(_x, _y);
    }
}
