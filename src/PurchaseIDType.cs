/// <summary>
/// 内购商品（Products表的行号）
/// </summary>
public enum PurchaseIDType : int
{
    /// <summary>
    /// 去广告
    /// </summary>
    TGRemoveads = 0x00,
}
