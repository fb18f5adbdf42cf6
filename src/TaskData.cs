/// <summary>
/// Holds a task row with type, condition parameter and task text, plus an "id:num" award string
/// split on first read.
/// </summary>
[System.Serializable]
public class TaskData : Data
{
    /// <summary>
    /// 3.1 任期
    /// </summary>
    public int type;
    /// <summary>
    /// 任期达成条件参数
    /// </summary>
    public int param;
    /// <summary>
    /// 任期任务
    /// </summary>
    public string task = string.Empty;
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
            // Zero means unparsed, so either getter parses both; "2:100" gives id 2 and amount
            // 100, and a missing second part throws.
            if (_awardId == 0)
            {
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

    private void jxAward()
    {
        string[] temp = award.Split(':');
        _awardId = int.Parse(temp[0]);
        _awardNum = int.Parse(temp[1]);
    }
}
