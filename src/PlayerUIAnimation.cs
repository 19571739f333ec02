/*
 * Moves the plane between fixed menu positions with iTween. SetInitPosition puts it at y = -13 and
 * snaps the current weapon onto it. SetAnimation stops any running tween and moves to the position
 * for the given screen type over one second. For the end type it moves straight up to y = 13 over
 * five seconds, keeping its current x and z.
 */
using UnityEngine;

public class PlayerUIAnimation : MonoBehaviour
{
    /// <summary>  动态主界面动画，位置数据 （坐标问题）</summary>
    public static Vector3 POSITION_PLAYER_INIT = new Vector3(0, -13, 0);
    public static Vector3 POSITION_PLAYER_Normal = new Vector3(0, -3, 0);
    public static Vector3 POSITION_PLAYER_UI01 = new Vector3(0, -1.4f, 0);
    public static Vector3 POSITION_PLAYER_UI02 = new Vector3(0, 2, 0);
    public static Vector3 POSITION_PLAYER_UI03 = new Vector3(0, 2, 0);
    public static Vector3 POSITION_PLAYER_UI04 = new Vector3(0, 2, 0);
    public static Vector3 POSITION_PLAYER_END = new Vector3(0, 13, 0);


    /// <summary> 初始化位置 </summary>
    public void SetInitPosition()
    {
        transform.position = POSITION_PLAYER_INIT;
        // Requires PlayerManager.Instance.wuQi to be set, since it is moved without a null check.
        PlayerManager.Instance.wuQi.transform.position = transform.position;
    }
    /// <summary> 位置动画控制（参数：根据每个界面类型不同从而导致飞机位置不同）</summary>
    public void SetAnimation(PlayerUIAnimationType p_type)
    {
        // A type without a case keeps this zero vector and moves to the origin.
        Vector3 v = Vector3.zero;
        switch (p_type)
        {
            case PlayerUIAnimationType.normal:
                v = POSITION_PLAYER_Normal;
                break;
            case PlayerUIAnimationType.ui01:
                v = POSITION_PLAYER_UI01;
                break;
            case PlayerUIAnimationType.ui02:
                v = POSITION_PLAYER_UI02;
                break;
            case PlayerUIAnimationType.ui03:
                v = POSITION_PLAYER_UI03;
                break;
            case PlayerUIAnimationType.ui04:
                v = POSITION_PLAYER_UI04;
                break;
            case PlayerUIAnimationType.end:
                v = new Vector3(transform.position.x, POSITION_PLAYER_END.y, transform.position.z);
                break;
        }

        // Stopping first keeps a new move from running alongside an unfinished one.
        iTween.Stop(gameObject);
        if (p_type == PlayerUIAnimationType.end)
        {
            iTween.MoveTo(gameObject, v, 5);
        }
        else
        {
            iTween.MoveTo(gameObject, v, 1);
        }
    }




}
