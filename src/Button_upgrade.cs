using System;
using BigNumber;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 升级按钮：icon 1 显示价格，icon 2 显示满级，满级时点击无效
/// </summary>
public class Button_upgrade : MonoBehaviour
{
    public Text text_price;
    public GameObject maxTag;  // 满级标志

    private Action _callback;
    private int _icon = 1;

    void Awake()
    {
        UGUIEventListener.Get(gameObject).onPointerClick += ClickCallback;
    }

    public void SetCallback(Action p_callback)
    {
        _callback = p_callback;
    }

    public void Set(int p_icon, BigInteger p_price)
    {
        _icon = p_icon;
        text_price.text = God.Instance.BigIntToString(p_price);
        text_price.gameObject.SetActive(p_icon == 1);
        maxTag.SetActive(p_icon == 2);
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        // The upgrade callbacks do not check the top level themselves, so a maxed button must not
        // call them.
        if (_icon == 2)
        {
            return;
        }
        if (_callback != null)
        {
            _callback();
        }
    }
}
