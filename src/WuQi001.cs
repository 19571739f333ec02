/*
 * A twin-launcher helper weapon. WuQiActive sets both shot patterns' bullet size from the equipped
 * helper's strength level. It then starts or stops a coroutine that fires the left and right
 * launchers in turn, clearing each animator bool before its shot and setting it afterwards.
 */
using UnityEngine;
using System.Collections;

public class WuQi001 : WuQi
{
    public Animator animatorLeft;
    public Animator animatorRight;

    public UbhShotCtrl shotCtrl01;
    public UbhShotCtrl shotCtrl02;

    private string NAME_ANIMATOR_ACTIVE = "m_created";

    void OnEnable() { }

    public override void WuQiActive(bool p_active)
    {
        int lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
        float bulletsize = 1f;

        // Size steps with level: 32 and up gives 1, 24 and up 0.9, 16 and up 0.8, 8 and up 0.6,
        // and below 8 gives 0.4, so level 10 gives 0.6.
        if (lv >= 32)
        {
            bulletsize = 1f;
        }
        else if (lv >= 24)
        {
            bulletsize = 0.9f;
        }
        else if (lv >= 16)
        {
            bulletsize = 0.8f;
        }
        else if (lv >= 8)
        {
            bulletsize = 0.6f;
        }
        else
        {
            bulletsize = 0.4f;
        }

        shotCtrl01.m_shotList[0].m_shotObj.bulletSize = new Vector3(bulletsize, bulletsize, bulletsize);
        shotCtrl02.m_shotList[0].m_shotObj.bulletSize = new Vector3(bulletsize, bulletsize, bulletsize);

        // activeState is set before the coroutine starts, because the loop runs only while it is
        // true.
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
        // One cycle lasts about 6.04 s: the left shot comes after 0.02 s, the right side 3 s
        // later, and the loop repeats another 3 s after that. activeState is checked only between
        // cycles, so StopAllCoroutines is what ends the loop mid-cycle.
        while (activeState)
        {
            animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
            yield return new WaitForSeconds(0.02f);
            shotCtrl01.StartShotRoutine();
            yield return new WaitForSeconds(1.5f);
            animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, true);
            yield return new WaitForSeconds(1.5f);

            animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);
            yield return new WaitForSeconds(0.02f);
            shotCtrl02.StartShotRoutine();
            yield return new WaitForSeconds(1.5f);
            animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, true);
            yield return new WaitForSeconds(1.5f);
        }
    }
}
