/*
 * Replace one axis of a transform's world position and keep the others; position is returned as a
 * struct copy, so it is read, rebuilt and assigned back.
 */
using UnityEngine;

/// <summary>
/// Transform 扩展：只改世界坐标的一个分量
/// </summary>
public static class TransformExtension
{
    public static void SetPositionX(this Transform p_transform, float p_x)
    {
        Vector3 v = p_transform.position;
        p_transform.position = new Vector3(p_x, v.y, v.z);
    }

    public static void SetPositionY(this Transform p_transform, float p_y)
    {
        Vector3 v = p_transform.position;
        p_transform.position = new Vector3(v.x, p_y, v.z);
    }
}
