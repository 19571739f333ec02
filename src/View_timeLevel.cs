/*
 * A panel whose close button, hooked up in Start, simply deactivates it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class View_timeLevel : MonoBehaviour
{
    public GameObject bt_close;

    void Start()
    {
        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
    }

    private void ClickCloseCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);
    }
}
