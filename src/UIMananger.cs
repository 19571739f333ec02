/*
 * Holds scene references to each UI panel. Instance is set in Start rather than Awake, so it stays
 * null for other scripts until this Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMananger : MonoBehaviour
{
    static UIMananger _instance;

    public static UIMananger Instance
    {
        get
        {
            return _instance;
        }
    }

    //各个界面面板
    public GameObject view_main;  // 主界面
    public GameObject view_game;  // 游戏界面
    public GameObject view_over;  // 胜利失败界面
    public GameObject view_geWuQi;  // 获得武器界面
    public GameObject view_set;  // 设置界面
    public GameObject view_revive;  // 复活界面
    public GameObject view_timeLevel;  // 闯关倒计时界面
    public GameObject view_gameBlack; //  游戏中页面转换黑幕界面
    public GameObject view_teach;

    // Use this for initialization
    void Start()
    {
        _instance = this;
        // Activates the weapon and teach panels when the scene starts.
        view_geWuQi.gameObject.SetActive(true);
        view_teach.SetActive(true);
    }

}
