/// <summary>
/// 语言
/// </summary>
public enum Language : int
{
    /// <summary>
    /// 英文
    /// </summary>
    english = 0x00,
    /// <summary>
    /// 中文
    /// </summary>
    chinese = 0x01,
}
