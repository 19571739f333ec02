/// <summary>
/// 广告类型
/// </summary>
public enum ADSType : int
{
    /// <summary>
    /// 插屏广告
    /// </summary>
    TABLE = 0x00,
    /// <summary>
    /// 视频广告
    /// </summary>
    VIDEO = 0x01,
}
