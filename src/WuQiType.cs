/// <summary>
/// 武器类型
/// </summary>
public enum WuQiType : int
{
    /// <summary>
    /// 武器1
    /// </summary>
    WuQI01 = 0x00,
    /// <summary>
    /// 武器2
    /// </summary>
    WuQI02 = 0x01,
    /// <summary>
    /// 武器3
    /// </summary>
    WuQI03 = 0x02,
    /// <summary>
    /// 武器4
    /// </summary>
    WuQI04 = 0x03,
    /// <summary>
    /// 武器5
    /// </summary>
    WuQI05 = 0x04,
    /// <summary>
    /// 武器6
    /// </summary>
    WuQI06 = 0x05,
    /// <summary>
    /// 武器7
    /// </summary>
    WuQI07 = 0x06,
    /// <summary>
    /// 武器8
    /// </summary>
    WuQI08 = 0x07,
    /// <summary>
    /// 武器9
    /// </summary>
    WuQI09 = 0x08,
    /// <summary>
    /// 武器10
    /// </summary>
    WuQI10 = 0x09,
}
