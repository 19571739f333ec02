/// <summary>
/// 玩家类型
/// </summary>
public enum PlayerType : int
{
    /// <summary>
    /// 玩家1
    /// </summary>
    Player1 = 0x0,
}
