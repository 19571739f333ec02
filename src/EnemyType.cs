/// <summary>
/// 敌人类型
/// </summary>
public enum EnemyType : int
{
    /// <summary>
    /// 敌人1
    /// </summary>
    Enemy01 = 0x01,
    /// <summary>
    /// 敌人2
    /// </summary>
    Enemy02 = 0x02,
    /// <summary>
    /// 敌人3
    /// </summary>
    Enemy03 = 0x03,
    /// <summary>
    /// 敌人4
    /// </summary>
    Enemy04 = 0x04,
    /// <summary>
    /// 敌人5
    /// </summary>
    Enemy05 = 0x05,
    /// <summary>
    /// 敌人6
    /// </summary>
    Enemy06 = 0x06,
    /// <summary>
    /// 敌人7
    /// </summary>
    Enemy07 = 0x07,
    /// <summary>
    /// 敌人8
    /// </summary>
    Enemy08 = 0x08,
    /// <summary>
    /// 敌人9
    /// </summary>
    Enemy09 = 0x09,
    /// <summary>
    /// 敌人10
    /// </summary>
    Enemy10 = 0x0A,
    /// <summary>
    /// 敌人11
    /// </summary>
    Enemy11 = 0x0B,
    /// <summary>
    /// 敌人12
    /// </summary>
    Enemy12 = 0x0C,
}
