/*
 * Lets another script handle the 2D trigger enter and exit events of an object. Get returns the
 * object's existing listener or adds one, so several callers share one component and add their
 * handlers to its delegates.
 */
using System;
using UnityEngine;

/// <summary>
/// 把子物体上的 2D 触发消息转给别的脚本
/// </summary>
public class Trigger2DEventListener : MonoBehaviour
{
    public Action<Collider2D> mTriggerEnter;
    public Action<Collider2D> mTriggerExit;

    /// <summary> 取得物体上的监听，没有就添加 </summary>
    public static Trigger2DEventListener Get(GameObject p_go)
    {
        Trigger2DEventListener listener = p_go.GetComponent<Trigger2DEventListener>();
        if (listener == null)
        {
            listener = p_go.AddComponent<Trigger2DEventListener>();
        }
        return listener;
    }

    void OnTriggerEnter2D(Collider2D p_other)
    {
        if (mTriggerEnter != null)
        {
            mTriggerEnter(p_other);
        }
    }

    void OnTriggerExit2D(Collider2D p_other)
    {
        if (mTriggerExit != null)
        {
            mTriggerExit(p_other);
        }
    }
}
