using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 游戏界面：本关金币、宝箱、进度，最后一波提示和暂停按钮
/// </summary>
public class View_game : MonoBehaviour
{
    private static View_game _instance;
    public static View_game Instance { get { return _instance; } }

    public Text text_gold;
    public GameObject boxIcon;
    public Image progressBar;
    public Text text_progress;
    public GameObject prompt;  // 最后一波
    public GameObject promptBoss;  // Boss 来袭
    public GameObject bt_pause;

    private float _promptTime = 2f;

    void Awake()
    {
        // Set in Awake, since LevelManager may call ShowPrompt during EnterLevel.
        _instance = this;
        UGUIEventListener.Get(bt_pause).onPointerClick += ClickPauseCallback;
        LevelManager.Instance.event_get_gold_count.AddListener(EventGoldCallback);
        LevelManager.Instance.event_get_box_count.AddListener(EventBoxCallback);
        LevelManager.Instance.event_level_progress.AddListener(EventProgressCallback);
    }

    void OnEnable()
    {
        // Every level starts with no gold and no box; EnterLevel resets them without an event.
        text_gold.text = "0";
        boxIcon.SetActive(false);
        HidePrompt();
    }

    /// <summary> 显示最后一波提示，有 Boss 时显示 Boss 提示 </summary>
    public void ShowPrompt(bool p_boss)
    {
        prompt.SetActive(!p_boss);
        promptBoss.SetActive(p_boss);
        if (IsInvoking("HidePrompt"))
        {
            CancelInvoke("HidePrompt");
        }
        Invoke("HidePrompt", _promptTime);
    }

    void HidePrompt()
    {
        prompt.SetActive(false);
        promptBoss.SetActive(false);
    }

    void EventGoldCallback()
    {
        text_gold.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count);
    }

    void EventBoxCallback()
    {
        boxIcon.SetActive(LevelManager.Instance.get_box_count > 0);
    }

    void EventProgressCallback()
    {
        progressBar.fillAmount = LevelManager.Instance.levelProgress / 100f;
        text_progress.text = LevelManager.Instance.levelProgress + "%";
    }

    private void ClickPauseCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        // View_set offers home during a level and resumes time when it closes.
        Time.timeScale = 0;
        UIMananger.Instance.view_set.SetActive(true);
    }
}
