/// <summary>
/// Plain row with no parsing; localization is kept as raw text.
/// </summary>
[System.Serializable]
public class LevelDropData : Data
{
    /// <summary>
    /// 礼包
    /// </summary>
    public int productid;
    /// <summary>
    /// 掉落等级
    /// </summary>
    public int leveldrop;
    /// <summary>
    /// 文案
    /// </summary>
    public string text = string.Empty;
    /// <summary>
    /// 本地文案ID 没有填-1
    /// </summary>
    public string localization = string.Empty;
}
