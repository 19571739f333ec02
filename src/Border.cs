using UnityEngine;

/// <summary>
/// 屏幕边界标记（God 在四条边上各放一个），碰撞只看名字。
/// </summary>
public class Border : MonoBehaviour
{

}
