/// <summary>
/// 教程（GameData.teach的下标）
/// </summary>
public enum Teach : int
{
    /// <summary>
    /// 资源剩余教程
    /// </summary>
    ResourceRemain = 0x04,
}
