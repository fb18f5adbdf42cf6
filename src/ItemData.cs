/// <summary>
/// Plain row with no parsing; values reach callers exactly as stored.
/// </summary>
[System.Serializable]
public class ItemData : Data
{
    /// <summary>
    /// 种类(1复活道具,2免痛药水,3加速药水,4空血药水,5炸弹,6翅膀,7泡泡道具,8随机奖励物)
    /// </summary>
    public int type;

    /// <summary>
    /// 描述文本ID
    /// </summary>
    public int remark;
    /// <summary>
    /// 图片
    /// </summary>
    public int resource;

    /// <summary>
    /// 颜色相关
    /// </summary>
    public string color = string.Empty;
}
