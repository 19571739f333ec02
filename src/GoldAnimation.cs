/*
 * Drives a shared shot emitter to spray coin bullets toward a target, either from a world position
 * or from the centre of a view. Both methods rewrite the same shot settings before starting the
 * routine, so each call replaces the previous call's configuration.
 */
using System;
using UnityEngine; 


public class GoldAnimation : MonoBehaviour
{
    private static GoldAnimation _instance;
    public static GoldAnimation Instance
    {
        get
        {
            return _instance;
        }
    }

    public UbhShotCtrl shotCtrl;
    public UbhNwayHomingShot shot;
    public Transform target_game;
    public Transform target_view;
    public Transform view_center;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 创建金币
    /// </summary>
    /// <param name="p_pos">P position.</param>
    public void CreateGold(Vector3 p_pos)
    {
        transform.position = p_pos;
        shot.m_bulletNum = 2;
        shot.m_wayNum = 2;
        shot.m_betweenAngle = UnityEngine.Random.Range(100, 200);
        shot.m_targetTransform = target_game;
        shot.m_homingBeginDelayTime = 0.02f;

        shotCtrl.StartShotRoutine();
    }

    /// <summary>
    /// 创建金币
    /// </summary>
    public void CreatedGold_MainView()
    {
        transform.position = view_center.position;
        shot.m_bulletNum = 10;
        shot.m_wayNum = 10;
        // Ten ways spaced 36 degrees apart make a full 360-degree ring.
        shot.m_betweenAngle = 36;
        shot.m_targetTransform = target_view;
        shot.m_homingBeginDelayTime = 0.15f;

        shotCtrl.StartShotRoutine();
    }
}
