/*
 * A scroller cell for one helper weapon. SetData fills in the stars, icon, new tag and selection
 * from the data and the save state. Turning the toggle on clears the new mark and reports an index
 * to the callback passed in.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System;

public class WuQiCellView : EnhancedScrollerCellView
{
    private Action<int> _event_click;
    public Toggle toggle;
    public WuQiIcon icon;
    public GameObject newTag;
    public GameObject[] stars;
    private bool _onCache;
    private int _dataIndex_cache;

    void Start()
    {
        toggle.onValueChanged.AddListener(OnSelected);
    }

    public void SetData(int p_dataIndex, ToggleGroup p_group, FuWuQiProperty p_data, Action<int> p_event)
    {
        // One star shows per entry in hasProperty, up to the number of star objects.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < p_data.hasProperty.Length);
        }

        _dataIndex_cache = p_dataIndex;
        // The cell starts selected only when its index is the equipped helper's FUWUQI_ID.
        toggle.isOn = GameDataManager.Instance.gameData.FUWUQI_ID == p_dataIndex;
        toggle.group = p_group;
        icon.SetIcon((WuQiType)p_data.PROPERTY_TYPE);
        newTag.SetActive(GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(p_dataIndex));

        _event_click = p_event;
    }

    public void OnSelected(bool p_on)
    {
        if (p_on)
        {
            // The index is removed from FUWUQI_NEW_POOL in memory only; nothing here saves the
            // change.
            if (GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(_dataIndex_cache))
            {
                newTag.SetActive(false);
                GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Remove(_dataIndex_cache);
            }

            if (_event_click != null)
            {
                // Reports dataIndex, the index kept by the base cell view.
                _event_click(dataIndex);
            }
        }
    }
}
