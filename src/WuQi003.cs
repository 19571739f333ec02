/*
 * A homing quad-launcher helper. A trigger area collects Enemy components into a watch list, and a
 * coroutine cycles through a cooldown, one second of arming, and then running all four shot
 * controllers for up to ten seconds. While the left animator's bool is set, Update locks onto the
 * nearest living watched enemy and turns every launcher toward it, or returns them to the
 * unrotated pose when none is near. WuQiActive sets the cooldown and the after-delay from the
 * strength level; on deactivation it stops everything, empties the list and resets the poses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LFramework;
using BigNumber;

public class WuQi003 : WuQi
{
    public Animator animatorLeft;
    public Animator animatorRight;

    public Transform[] wuqis;
    public UbhShotCtrl shotCtrl01;
    public UbhShotCtrl shotCtrl02;
    public UbhShotCtrl shotCtrl03;
    public UbhShotCtrl shotCtrl04;

    public GameObject warningRange;

    /// <summary>
    /// Seconds of idle at the start of each cycle, set by WuQiActive.
    /// </summary>
    private float _atkCD;
    /// <summary>
    /// Enemies currently inside warningRange, maintained by the trigger callbacks; dead entries
    /// stay until Update prunes them.
    /// </summary>
    private List<Enemy> _warningEnemy = new List<Enemy>();
    private string NAME_ANIMATOR_ACTIVE = "m_active";
    /// <summary>
    /// _target and _targetEnemy describe the same locked enemy, and clearing _target alone forces a
    /// new pick in Update.
    /// </summary>
    private Transform _target;
    private Enemy _targetEnemy;

    void Start()
    {
        Trigger2DEventListener.Get(warningRange).mTriggerEnter += WarningTriggerEnter;
        Trigger2DEventListener.Get(warningRange).mTriggerExit += WarningTriggerExit;
    }

    void OnEnable() { }

    public override void WuQiActive(bool p_active)
    {
        int lv = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
        float atkPauseDelay = 0.1f;

        // Example: level 20 gives a 3 s cooldown and a 0.7 s after-delay, so one cycle takes 3 + 1
        // + 10 = 14 s.
        if (lv >= 32)
        {
            _atkCD = 2f;
            atkPauseDelay = 0.3f;
        }
        else if (lv >= 24)
        {
            _atkCD = 2.5f;
            atkPauseDelay = 0.5f;
        }
        else if (lv >= 16)
        {
            _atkCD = 3f;
            atkPauseDelay = 0.7f;
        }
        else if (lv >= 8)
        {
            _atkCD = 4f;
            atkPauseDelay = 0.9f;
        }
        else
        {
            _atkCD = 5f;
            atkPauseDelay = 1.1f;
        }

        // Only the first shot entry of each controller receives the delay.
        shotCtrl01.m_shotList[0].m_afterDelay = atkPauseDelay;
        shotCtrl02.m_shotList[0].m_afterDelay = atkPauseDelay;
        shotCtrl03.m_shotList[0].m_afterDelay = atkPauseDelay;
        shotCtrl04.m_shotList[0].m_afterDelay = atkPauseDelay;

        activeState = p_active;

        if (p_active)
        {
            StartCoroutine(UpdateAI());
        }
        else
        {
            StopCoroutine("UpdateAI");
            StopAllCoroutines();
            // After the clear, enemies already inside the range are not tracked again until they
            // trigger a new enter.
            _warningEnemy.Clear();
            shotCtrl01.StopShotRoutine();
            shotCtrl02.StopShotRoutine();
            shotCtrl03.StopShotRoutine();
            shotCtrl04.StopShotRoutine();
            animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
            animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);

            for (int i = 0; i < wuqis.Length; i++)
            {
                wuqis[i].eulerAngles = Vector3.zero;
            }
        }
    }

    IEnumerator UpdateAI()
    {
        while (activeState)
        {
            if (activeState)
            {
                // Each cycle starts disarmed: the target is cleared, the launchers are unrotated,
                // the animator bools are off and the shots are stopped, which also ends aiming in
                // Update.
                _target = null;
                for (int i = 0; i < wuqis.Length; i++)
                {
                    wuqis[i].eulerAngles = Vector3.zero;
                }

                animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
                animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);

                shotCtrl01.StopShotRoutine();
                shotCtrl02.StopShotRoutine();
                shotCtrl03.StopShotRoutine();
                shotCtrl04.StopShotRoutine();
            }
            yield return new WaitForSeconds(_atkCD);

            if (activeState)
            {
                // Setting the left bool turns on aiming in Update, so the launchers track for one
                // second before the shots start.
                animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, true);
                animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, true);
            }
            yield return new WaitForSeconds(1);

            if (activeState)
            {
                shotCtrl01.StartShotRoutine();
                shotCtrl02.StartShotRoutine();
                shotCtrl03.StartShotRoutine();
                shotCtrl04.StartShotRoutine();
            }

            // Shots keep running for up to 10 s, until the next cycle's reset stops them.
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Returns the z rotation that points the launcher's local up axis at targetPos, which is the
    /// atan2 angle in degrees minus 90. A target straight to the right gives atan2 0, so z is -90,
    /// which turns +Y toward +X. The result is the current z plus the difference, with 360
    /// subtracted once when the difference exceeds 180.
    /// </summary>
    public Vector3 LookTargetAngle(Transform wuqiTrans, Vector3 targetPos)
    {
        float deltaX = targetPos.x - wuqiTrans.transform.position.x;
        float deltaY = targetPos.y - wuqiTrans.transform.position.y;
        float angle = Mathf.Atan2(deltaY, deltaX) * 180 / Mathf.PI;
        angle = angle - 90;
        float currentAngle = wuqiTrans.eulerAngles.z;
        float deltaAngle = angle - currentAngle;
        if (deltaAngle > 180)
        {
            deltaAngle -= 360;
        }

        return new Vector3(0, 0, wuqiTrans.eulerAngles.z + deltaAngle);
    }

    void Update()
    {
        // WuQi.Update is not virtual, so this method hides it and must call it to keep following
        // followtarget.
        base.Update();

        if (animatorLeft.GetBool(NAME_ANIMATOR_ACTIVE))
        {
            if (_target != null)
            {
                // A locked target that has died or been deactivated is dropped; this frame skips
                // aiming and the next frame picks again.
                if (_targetEnemy.hp <= 0 || !_targetEnemy.gameObject.activeSelf)
                {
                    _target = null;
                    return;
                }

                for (int i = 0; i < wuqis.Length; i++)
                {
                    wuqis[i].eulerAngles = LookTargetAngle(wuqis[i], _target.position);
                }
            }
            else
            {
                // Only enemies closer than 100 units qualify. The nearest one becomes the lock and
                // is kept until it dies, deactivates or leaves the range.
                float nearest = 100f;

                // Walking the list backward lets RemoveAt drop dead entries without skipping the
                // next item.
                for (int i = _warningEnemy.Count - 1; i >= 0; i--)
                {
                    if (_warningEnemy[i].hp <= 0)
                    {
                        _warningEnemy.RemoveAt(i);
                    }
                    else if (Vector3.Distance(transform.position, _warningEnemy[i].transform.position) < nearest)
                    {
                        nearest = Vector3.Distance(transform.position, _warningEnemy[i].transform.position);
                        _target = _warningEnemy[i].transform;
                        _targetEnemy = _warningEnemy[i];
                    }
                }

                if (_target == null)
                {
                    for (int i = 0; i < wuqis.Length; i++)
                    {
                        wuqis[i].eulerAngles = Vector3.zero;
                    }
                }
            }
        }
    }

    private void WarningTriggerEnter(Collider2D p_other)
    {
        // Only colliders whose name contains "Enemy" count, and the Enemy component is taken from
        // the collider's parent.
        if (p_other.name.Contains("Enemy"))
        {
            _warningEnemy.Add(p_other.transform.parent.GetComponent<Enemy>());
        }
    }

    private void WarningTriggerExit(Collider2D p_other)
    {
        if (p_other.name.Contains("Enemy"))
        {
            Enemy enemy = p_other.transform.parent.GetComponent<Enemy>();
            // Losing the locked enemy clears only _target, so Update chooses again on the next
            // frame.
            if (enemy == _targetEnemy)
            {
                _target = null;
            }

            _warningEnemy.Remove(enemy);
        }
    }
}
