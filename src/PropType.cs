/// <summary>
/// 道具类型
/// </summary>
public enum PropType : int
{
    /// <summary>
    /// 火力强化
    /// </summary>
    HuoLi_QiangHua = 0x00,
    /// <summary>
    /// 射速翻倍
    /// </summary>
    ShotSpeed_FanBei = 0x01,
    /// <summary>
    /// 敌人速度削弱
    /// </summary>
    EnemySpeed_XueRuo = 0x02,
    /// <summary>
    /// 召唤队友
    /// </summary>
    ZhaoHuanDuiYou = 0x03,
    /// <summary>
    /// 点石成金
    /// </summary>
    DianShiChengJin = 0x04,
    /// <summary>
    /// 动力缩减
    /// </summary>
    DongLiSuoJian = 0x05,
    /// <summary>
    /// 敌人加速
    /// </summary>
    DiRenJiaSu = 0x06,
    /// <summary>
    /// 敌人体型翻倍
    /// </summary>
    EnemyBodyx2 = 0x07,
    /// <summary>
    /// 宝箱
    /// </summary>
    Box = 0x08,
}
