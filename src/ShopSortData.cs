/// <summary>
/// Holds a random-shop category row: a price and a colon-separated list of item ids, parsed once
/// into ItemAry.
/// </summary>
[System.Serializable]
public class ShopSortData : Data
{
    /// <summary>
    /// 随机价格
    /// </summary>
    public int randomprice;
    /// <summary>
    /// 随机商品ID
    /// </summary>
    public string propid = string.Empty;

    private int[] _itemAry;

    /// <summary>
    /// 该类型随机商品ID
    /// </summary>
    public int[] ItemAry
    {
        get
        {
            if (_itemAry==null) {

                // Colons separate ids here: "11:12:13" becomes [11, 12, 13], and any non-integer
                // throws.
                string[] temp = propid.Split(':');
                _itemAry = new int[temp.Length];
                for (int i = 0; i < _itemAry.Length; i++)
                {
                    _itemAry[i] = int.Parse(temp[i]);
                }
            }
            return _itemAry;
        }
    }
}
