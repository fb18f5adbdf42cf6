/// <summary>
/// Serializable table rows: DataArray&lt;T&gt; wraps an array of rows, Data gives every row an id
/// and name, and each subclass keeps compact encoded strings that its properties parse on first
/// read and cache in private fields. Unity's serializer skips private fields, so these caches are
/// not part of the stored data. Some getters draw a fresh random value on each read rather than
/// returning a fixed one.
/// </summary>
[System.Serializable]
public class DataArray<T> where T : Data
{
    public T[] dataArray;
}

[System.Serializable]
public class Data{
    public int id;
    public string name = string.Empty;
}

[System.Serializable]
public class CheckPointData : Data {
    public int checkpoint;
    public int distribution;
    public string parameter = string.Empty;
    public string interval = string.Empty;

    private int[] parameterArray;

    public int parameterId {
        get {

            // parameter is a comma list parsed once; each read returns a random entry, e.g.
            // "4,7,9" yields 4, 7 or 9.
            if (parameterArray == null) {
                string[] temp = parameter.Split(',');
                parameterArray = new int[temp.Length];
                for (int i = 0; i < parameterArray.Length; i++)
                {
                    parameterArray[i] = int.Parse(temp[i]);

                }
            }

            // Random.Range with ints excludes the upper bound, so every index 0..Length-1 can be
            // picked.
            int returnValue = parameterArray[UnityEngine.Random.Range(0, parameterArray.Length)];
            
            return returnValue;
        }
    }

    private int _interval;
    private int[] intervalAry;

    /// <summary>
    /// 生产上下俩个检查点的间隔值
    /// </summary>
    public int yInterval {
        get {
            // interval is "min,max" with max exclusive; "20,40" yields 20..39. With an empty
            // interval the last value, 0 at first, is reused.
            if (intervalAry ==null && !string.IsNullOrEmpty(interval)) {
                string[] temp = interval.Split(',');
                intervalAry = new int[2];
                intervalAry[0] = int.Parse(temp[0]);
                intervalAry[1] = int.Parse(temp[1]);
            }

            if (intervalAry!=null) {
                _interval = UnityEngine.Random.Range(intervalAry[0], intervalAry[1]);
            }

            // Half of the reads flip the sign, so "20,40" yields -39..-20 or 20..39.
            if (UnityEngine.Random.Range(0, 2).Equals(0))
            {
                _interval *= -1;
            }

            return _interval;
        }
    }
}

[System.Serializable]
public class ParameterData : Data {
    private int[][] _terraceData;

    public string parameter = string.Empty;

    public int[][] TerraceDataAry {
        get {
            if (_terraceData==null) {
                // Colons split groups and commas split numbers within a group: "1,2:3" becomes
                // [[1,2],[3]].
                string[] temp1 = parameter.Split(':');
                _terraceData = new int[temp1.Length][];

                for (int i = 0; i < temp1.Length; i++)
                {
                    string[] temp2 = temp1[i].Split(',');
                    int[] ary = new int[temp2.Length];

                    for (int j = 0; j < temp2.Length; j++)
                    {
                        ary[j] = int.Parse(temp2[j]);
                    }
                    _terraceData[i] = ary;
                }
            }
            return _terraceData;
        }
    }
}

[System.Serializable]
public class ArenaLayoutData : Data {
    private int[] _parameterArray;

    /// <summary>
    /// 跑酷连续得分满足条件后进化下一个竞技场
    /// </summary>
    public int fraction;

    /// <summary>
    /// 修饰符
    /// </summary>
    public string parameter = string.Empty;

    /// <summary>
    /// 背景贴图
    /// </summary>
    public int background;

    /// <summary>
    /// 主色调
    /// </summary>
    public string color = string.Empty;

    /// <summary>
    /// 修饰符ID表
    /// </summary>
    public int[] parameterArray {
        get {
            if (_parameterArray==null) {
                // Comma list of modifier ids parsed once; any non-integer entry makes int.Parse
                // throw.
                string[] temp = parameter.Split(',');
                _parameterArray = new int[temp.Length];
                for (int i = 0; i < temp.Length; i++)
                {
                    _parameterArray[i] = int.Parse(temp[i]);
                }
            }
            return _parameterArray;
        }
    }

    /// <summary>
    /// 安全区HDR
    /// </summary>
    private string _securityHDR =string.Empty;
    public string securityHDR {
        get {
            // An empty cache triggers jxColor, which fills all three color fields at once.
            if (string.IsNullOrEmpty(_securityHDR)) {
                jxColor();
            }
            return _securityHDR;
        }
    }

    /// <summary>
    /// 障碍物HDR
    /// </summary>
    private string _obstacleHDR = string.Empty;
    public string obstacleHDR
    {
        get
        {
            if (string.IsNullOrEmpty(_obstacleHDR))
            {
                jxColor();
            }
            return _obstacleHDR;
        }
    }

    /// <summary>
    /// 障碍物颜色
    /// </summary>
    private string _obstacleColor = string.Empty;
    public string obstacleColor
    {
        get
        {
            if (string.IsNullOrEmpty(_obstacleColor))
            {
                jxColor();
            }
            return _obstacleColor;
        }
    }


    private void jxColor() {
        // color needs at least three colon-separated parts, in the order obstacle color, obstacle
        // HDR, security HDR; fewer parts throw IndexOutOfRangeException.
        string[] temp = color.Split(':');
        _obstacleColor = temp[0];
        _obstacleHDR = temp[1];
        _securityHDR = temp[2];
    }
}
