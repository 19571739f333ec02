/*
 * Offers a revive after death: on enable it shows a banner and counts down from 3, and if time
 * runs out it hides itself and calls LevelManager.Death. An ad that grants its award hides the
 * panel and calls LevelManager.Revive instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class View_revive : MonoBehaviour
{
    public GameObject bt_revive;
    public Text text_time;

    float t_bWidth;
    float t_bHeight;
    float t_bX;
    float t_bY;

    void Awake()
    {
        UGUIEventListener.Get(bt_revive).onPointerClick += ClickCallback;

        t_bWidth = Screen.width * 0.8f;
        t_bHeight = 250f * (t_bWidth / 300f);
        t_bX = Screen.width / 2f - t_bWidth / 2f;
        t_bY = Screen.height * 0.16666667f;
    }

    void OnEnable()
    {
        StartCoroutine(Ai());
        GameSdksManager.BannerShow(1, BannerType.TGBannerMediumRectangle, t_bX, t_bY, t_bWidth, t_bHeight, 30);
    }

    void OnDisable()
    {
        GameSdksManager.BannerClose(1);
    }

    /// <summary>
    /// Shows 3, 2, 1 and 0 one second apart, then hides the panel and reports death after about
    /// four seconds in all. Hiding the panel first stops this coroutine, so a revive prevents the
    /// Death call.
    /// </summary>
    IEnumerator Ai()
    {
        for (int i = 3; i >= 0; i--)
        {
            text_time.text = God.Instance.GetString(22) + i;
            yield return new WaitForSeconds(1);
            if (i == 0)
            {
                gameObject.SetActive(false);
                LevelManager.Instance.Death();
            }
        }
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameSdksManager.AdsShow(ADSType.VIDEO, AdCloseCallback);
    }

    private void AdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
            gameObject.SetActive(false);
            LevelManager.Instance.Revive();
        }
    }
}
