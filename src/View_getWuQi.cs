/*
 * Popup for a newly gained weapon. Set opens it with the icon for the property's PROPERTY_TYPE and
 * one star for each entry in hasProperty, and a click anywhere on it closes it with a click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 获得武器界面：武器图标和属性星级，点击关闭
/// </summary>
public class View_getWuQi : MonoBehaviour
{
    private static View_getWuQi _instance;
    public static View_getWuQi Instance { get { return _instance; } }

    public WuQiIcon icon;
    public GameObject[] stars;

    void Awake()
    {
        // As View_teach: registers and hides at Awake; UIMananger.Start switches it on for that.
        _instance = this;
        gameObject.SetActive(false);
        UGUIEventListener.Get(gameObject).onPointerClick += ClickCallback;
    }

    public void Set(FuWuQiProperty p_property)
    {
        gameObject.SetActive(true);
        icon.SetIcon((WuQiType)p_property.PROPERTY_TYPE);
        // 一个属性一颗星
        for (int i = 0; i < stars.Length; i++)
        {
            // For example, three properties light stars 0 to 2; more properties than stars light
            // every star.
            stars[i].SetActive(i < p_property.hasProperty.Length);
        }
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        gameObject.SetActive(false);
    }
}
