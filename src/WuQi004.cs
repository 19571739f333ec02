/*
 * A laser helper. Each cycle waits a level-based interval, snaps the beam's x scale to a
 * level-based width, plays the laser sound, and shrinks the x scale back to 0 over 0.4 s with
 * iTween.
 */
using UnityEngine;
using System.Collections;
using LFramework;
using BigNumber;

public class WuQi004 : WuQi
{
    public GameObject jiGuang;
    private float _size = 1;
    private float shotCD = 2.5f;

    void OnEnable()
    {
        // A zero scale keeps the beam hidden until the first shot.
        jiGuang.transform.localScale = Vector3.zero;
    }

    public override void WuQiActive(bool p_active)
    {
        int lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
        _size = 1.0f;
        // Example: level 10 gives a 4 s interval and a width of 0.4, while level 32 or more gives
        // 2.5 s and the full width of 1.
        if (lv >= 32)
        {
            shotCD = 2.5f;
            _size = 1f;
        }
        else if (lv >= 24)
        {
            shotCD = 3f;
            _size = 0.8f;
        }
        else if (lv >= 16)
        {
            shotCD = 3.5f;
            _size = 0.6f;
        }
        else if (lv >= 8)
        {
            shotCD = 4f;
            _size = 0.4f;
        }
        else
        {
            shotCD = 5f;
            _size = 0.2f;
        }

        activeState = p_active;

        if (p_active)
        {
            StartCoroutine(UpdateAI());
        }
        else
        {
            StopAllCoroutines();
        }
    }

    IEnumerator UpdateAI()
    {
        while (activeState)
        {
            yield return new WaitForSeconds(shotCD);
            jiGuang.transform.localScale = new Vector3(_size, 1, 1);
            AudioManager.Instance.Play("Sound_laser");
            iTween.ScaleTo(jiGuang, iTween.Hash("time", 0.4f, "scale", new Vector3(0, 1, 1), "easetype", iTween.EaseType.easeInBack));
        }
    }
}
