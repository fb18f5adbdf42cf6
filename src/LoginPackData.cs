/// <summary>
/// Holds a login pack row whose award string "id:num" is split on the first read of AwardId or
/// AwardNum.
/// </summary>
[System.Serializable]
public class LoginPackData : Data
{
    /// <summary>
    /// 解锁时间
    /// </summary>
    public int waitTime;

    /// <summary>
    /// 奖品
    /// </summary>
    public string award = string.Empty;

    private int _awardId;
    private int _awardNum;

    public int AwardId
    {
        get
        {
            // Zero marks unparsed, so either getter parses both fields; e.g. "5:20" gives id 5 and
            // amount 20.
            if (_awardId == 0){
                jxAward();
            }
            return _awardId;
        }
    }

    public int AwardNum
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

    private void jxAward() {
        string[] temp = award.Split(':');
        _awardId = int.Parse(temp[0]);
        _awardNum = int.Parse(temp[1]);
    }
}
