/// <summary>
/// Holds a shop row, lazily parsing its price and award strings into numbers and exposing the
/// random flag as a bool.
/// </summary>
[System.Serializable]
public class ShopData : Data
{
    /// <summary>
    /// 充值(1),免费(2),付费(3)
    /// </summary>
    public int type;
    /// <summary>
    /// 价格
    /// </summary>
    public string price = string.Empty;
    /// <summary>
    /// 奖品
    /// </summary>
    public string award = string.Empty;

    /// <summary>
    /// 入口按钮上面的文字择ID 空的为-1
    /// </summary>
    public string labeltext = string.Empty;

    /// <summary>
    /// 本地需要的图片内容 空的为-1
    /// </summary>
    public string localization = string.Empty;

    /// <summary>
    /// 图片类型(1图片 2动图 3点卡(需要添加滚动动画))
    /// </summary>
    public int resource;

    /// <summary>
    /// 是否随机购买(0否1是)
    /// </summary>
    public int random;

    private float _itemPrice;

    /// <summary>
    /// 里数表现折磨收费
    /// </summary>
    public float ItemPrice
    {
        get
        {
            // Zero means not yet parsed, so a parsed price of 0 is parsed again on the next read.
            if (_itemPrice == 0)
            {
                jxPrice();
            }
            return _itemPrice;
        }
    }

    /// <summary>
    /// 解析价格
    /// </summary>
    private void jxPrice() {
        // The literal "-1" maps to -1; otherwise only the second colon-separated part is used,
        // e.g. "1:6.99" gives 6.99 and the 1 is ignored.
        if (price== "-1")
        {
            _itemPrice = -1;
        }
        else
        {
            string[] temp = price.Split(':');
            // float.Parse follows the current culture's decimal separator.
            _itemPrice = float.Parse(temp[1]);
        }
    }

    private int _awardId;
    private int _awardNum;

    public int awardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }
            return _awardId;
        }
    }

    public int awardNum
    {
        get
        {
            if (_awardNum == 0)
            {
                jxAward();
            }
            return _awardNum;
        }
    }

    private void jxAward()
    {
        // award is "id:num"; e.g. "3:50" gives id 3 and amount 50, both parsed on the first read
        // of either getter.
        string[] temp = award.Split(':');
        _awardId = int.Parse(temp[0]);
        _awardNum = int.Parse(temp[1]);
    }

    /// <summary>
    /// 是否需要随机
    /// </summary>
    public bool isRandom {
        get {
            return random == 1;
        }
    }

}
