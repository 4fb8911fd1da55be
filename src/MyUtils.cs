/*
 * Converts a 2D direction to its angle in degrees, counterclockwise from +x, between -180 and 180.
 */
using UnityEngine;

public class MyUtils
{
    public static float VectorToDegrees(Vector2 vector)
    {
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }
}
