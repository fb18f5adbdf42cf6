[System.Serializable]
public class PackageData : Data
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
    private int[] awardNumClamp;

    public int AwardId {
        get {
            if (_awardId==0) {
                jxAward();
            }
            return _awardId;
        }
    }

    private int _awardNum;

    public int AwardNum {
        get {
            if (awardNumClamp==null)
            {
                jxAward();
            }
            // Drawn once when parsed, with both bounds inclusive, so every read gives the same amount.
            return _awardNum;
        }
    }

    private void jxAward() {
        string[] temp = award.Split(':');
        _awardId = int.Parse(temp[0]);
        awardNumClamp =new int[2];
        awardNumClamp[0] = int.Parse(temp[1]);
        // The int Random.Range excludes its maximum; "9:2:5" becomes [2,6), so 2 to 5.
        awardNumClamp[1] = int.Parse(temp[2])+1;//尾数取大了1
        _awardNum = UnityEngine.Random.Range(awardNumClamp[0], awardNumClamp[1]);
    }
}
