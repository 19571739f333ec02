/*
 * A rapid twin-gun helper: WuQiActive picks a firing period from the equipped helper's strength
 * level and runs a coroutine that alternates the two shot controllers until deactivated.
 */
using UnityEngine;
using System.Collections;

public class WuQi002 : WuQi
{
    public UbhShotCtrl shotCtrl01;
    public UbhShotCtrl shotCtrl02;
    private float _shotSpeed = 0.2f;

    void OnEnable() { }

    public override void WuQiActive(bool p_active)
    {
        int lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;

        // Higher levels fire faster: level 10 gives 0.6, so each gun fires every 0.6 s and the
        // other is offset by 0.3 s.
        if (lv >= 32)
        {
            _shotSpeed = 0.2f;
        }
        else if (lv >= 24)
        {
            _shotSpeed = 0.3f;
        }
        else if (lv >= 16)
        {
            _shotSpeed = 0.4f;
        }
        else if (lv >= 8)
        {
            _shotSpeed = 0.6f;
        }
        else
        {
            _shotSpeed = 0.8f;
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
            shotCtrl01.StartShotRoutine();
            yield return new WaitForSeconds(_shotSpeed / 2f);
            shotCtrl02.StartShotRoutine();
            yield return new WaitForSeconds(_shotSpeed / 2f);
        }
    }
}
