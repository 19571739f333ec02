/*
 * A settings panel reached through a static Instance. Toggles write the shot-shake and sound
 * switches, where 0 means on, and buttons go home, buy ad removal or restore purchases. Which
 * buttons show depends on whether a level is running, and any click that reaches the panel root
 * closes it and sets Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_set : MonoBehaviour
{
    private static View_set _instance;
    public static View_set Instance { get { return _instance; } }

    public GameObject touch;
    public Toggle shake;
    public Toggle sound;
    public GameObject home;
    public GameObject removeAd;
    public GameObject resetBuy;

    # region unity lift cycle

    void Start()
    {
        // Instance is assigned in Start, so it stays null until this panel has started once.
        _instance = this;
        // A switch value of 0 reads as on, which matches the callbacks that write 0 for on and 1
        // for off.
        sound.isOn = AudioManager.Instance.MusicSwitch == 0;
        shake.isOn = GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE == 0;

        shake.onValueChanged.AddListener(ShakeCallback);
        sound.onValueChanged.AddListener(SoundCallback);
        // The listener sits on the panel's own root, so a click on any area without its own
        // handler closes the panel.
        UGUIEventListener.Get(gameObject).onPointerClick += ClickCallback;
        UGUIEventListener.Get(home).onPointerClick += ClickHomeCallback;
        UGUIEventListener.Get(removeAd).onPointerClick += ClickRemoveAdsCallback;
        UGUIEventListener.Get(resetBuy).onPointerClick += ClickCheckRemoveAdsCallback;
    }

    void OnEnable()
    {
        home.SetActive(LevelManager.Instance.leveling);
        removeAd.SetActive(!LevelManager.Instance.leveling);
        resetBuy.SetActive(!LevelManager.Instance.leveling);

        // RefreshAdsShow runs last and sets removeAd and resetBuy again, so its result replaces
        // the two lines above.
        RefreshAdsShow();
    }

    #endregion

    /// <summary>
    /// 刷新广告是否展示
    /// </summary>
    public void RefreshAdsShow()
    {
        if (LevelManager.Instance.leveling)
        {
            removeAd.SetActive(false);
            resetBuy.SetActive(false);
        }
        else
        {
            // removeAd shows only when REMOVE_ADS is 0; resetBuy ends hidden in both branches
            // because its last assignment is false.
            removeAd.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);
            resetBuy.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);
            resetBuy.SetActive(false);
        }
    }

    private void ShakeCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE = p_on ? 0 : 1;
        GameDataManager.Instance.Save();
    }

    private void SoundCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        AudioManager.Instance.MusicSwitch = p_on ? 0 : 1;
        // One toggle drives both the music switch and the effect switch.
        AudioManager.Instance.AudioSwitch = p_on ? 0 : 1;
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    private void ClickHomeCallback(PointerEventData _data)
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        LevelManager.Instance.ExitLevel(false, true);
    }

    private void ClickRemoveAdsCallback(PointerEventData p_data)
    {
        Function.PurchaseManager.Instance.OnPurchaseClicked((int)PurchaseIDType.TGRemoveads);
    }

    private void ClickCheckRemoveAdsCallback(PointerEventData p_data)
    {
        Function.PurchaseManager.Instance.RestorePurchases();
    }
}
