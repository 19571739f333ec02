/*
 * Shows a countdown slot for each power-up, indexed by PropType value, so buffs must follow that
 * enum's order and have an entry for every type passed in. AddBuff restarts a slot at 10 seconds.
 * Update counts active slots down with scaled game time, so timeScale 0 freezes them, and hides
 * each slot at zero. OnDisable clears all slots.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具剩余时间：每种道具一格，按 PropType 顺序
/// </summary>
public class View_buffTimer : MonoBehaviour
{
    private static View_buffTimer _instance;
    public static View_buffTimer Instance { get { return _instance; } }

    public GameObject[] buffs;

    private float _propDuration = 10;  // 与 PropManager 的道具持续时间相同
    private float[] _timeLeft;

    void Awake()
    {
        _instance = this;
        _timeLeft = new float[buffs.Length];
    }

    void OnDisable()
    {
        // PropManager clears every power-up when a level ends, so the slots go with the game view.
        for (int i = 0; i < buffs.Length; i++)
        {
            _timeLeft[i] = 0;
            buffs[i].SetActive(false);
        }
    }

    /// <summary> 显示道具剩余时间，重复拾取时重新计时 </summary>
    public void AddBuff(PropType p_type)
    {
        int i = (int)p_type;
        _timeLeft[i] = _propDuration;
        buffs[i].SetActive(true);
        ShowTime(i);
    }

    void Update()
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            if (_timeLeft[i] <= 0)
            {
                continue;
            }
            _timeLeft[i] -= Time.deltaTime;
            if (_timeLeft[i] <= 0)
            {
                buffs[i].SetActive(false);
            }
            else
            {
                ShowTime(i);
            }
        }
    }

    void ShowTime(int p_index)
    {
        // CeilToInt rounds up, so 9.2 seconds left shows 10s, and the label reads 1s until the
        // slot hides.
        buffs[p_index].GetComponentInChildren<Text>().text = Mathf.CeilToInt(_timeLeft[p_index]) + "s";
    }
}
