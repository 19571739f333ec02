/// <summary>
/// 结算类别
/// </summary>
public enum SettleType:int
{
    /// <summary>
    /// 胜利结算
    /// </summary>
    Win = 0x0,
    /// <summary>
    /// 失败结算
    /// </summary>
    Fail = 0x01,

}
