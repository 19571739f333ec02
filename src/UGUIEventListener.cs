/*
 * Forwards UI pointer clicks on an object to the onPointerClick delegate. Get reuses the object's
 * listener or adds one, so handlers from several scripts add up on a single component.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 界面点击监听
/// </summary>
public class UGUIEventListener : MonoBehaviour, IPointerClickHandler
{
    public Action<PointerEventData> onPointerClick;

    /// <summary> 取得物体上的监听，没有就添加 </summary>
    public static UGUIEventListener Get(GameObject p_go)
    {
        UGUIEventListener listener = p_go.GetComponent<UGUIEventListener>();
        if (listener == null)
        {
            listener = p_go.AddComponent<UGUIEventListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData p_eventData)
    {
        if (onPointerClick != null)
        {
            onPointerClick(p_eventData);
        }
    }
}
