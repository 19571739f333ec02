/*
 * Moves the sweep with iTween from -length/2 to +length/2 along local x in time seconds, keeping
 * its local y and setting z to 0; for example, 400 runs from -200 to 200.
 */
using UnityEngine;

/// <summary>
/// 日常收益进度条上的扫光
/// </summary>
public class gold_bar_animation : MonoBehaviour
{
    public float length = 400;  // 进度条长度
    public float time = 1;

    /// <summary> 从进度条左端重新扫到右端 </summary>
    public void Reset()
    {
        float y = transform.localPosition.y;
        transform.localPosition = new Vector3(-length / 2, y, 0);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(length / 2, y, 0), "time", time, "islocal", true));
    }
}
