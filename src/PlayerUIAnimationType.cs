/// <summary>
/// 玩家上方动画类型
/// </summary>
public enum PlayerUIAnimationType : int
{
    /// <summary>
    /// 正常
    /// </summary>
    normal = 0x0,
    /// <summary>
    /// 动画类型1
    /// </summary>
    ui01 = 0x01,
    /// <summary>
    /// 动画类型2
    /// </summary>
    ui02 = 0x02,
    /// <summary>
    /// 动画类型3
    /// </summary>
    ui03 = 0x03,
    /// <summary>
    /// 动画类型4
    /// </summary>
    ui04 = 0x04,
    /// <summary>
    /// 结束标志
    /// </summary>
    end = 0x05,
}
