/*
 * Holds the player's save state as public fields and exposes it through a lazily created static
 * instance. Properties substitute defaults for zero or empty fields, and most setters write the
 * field and call saveData, which sends the whole singleton through PlayerPrefsExtend.Save. init
 * replaces the singleton with the object loaded by PlayerPrefsExtend.GetValue, so a reference
 * taken before the load completes points at the discarded default instance.
 */
using System;

public class User
{
    #region Mange
    /// <summary>
    /// Every public field is saved by name through reflection, so renaming one changes its stored
    /// key and its old value no longer loads.
    /// </summary>
    public int _gem;
    public int GameNum = 0;
    public int GameNum_Less;
    public int GameNum_Level = 0;
    public int StageMaxScore = 0;
    public int EndlessScore = 0;
    public int _arenaLevel = 0;
    public int _useSkin = 0;
    public int _useTailing = 0;
    public int showGiftvideo = 0;
    public int _dailyBonusId = 0;
    public int _packageId = 0;
    public int _taskId = 0;
    public int _gameIntervalNum = 0;

    public int RefreshRecord = 0;
    public int LastNotPlay = 0;// 上一次没玩
    public int SinglePassMaxNum = 0;// 单次最大过障碍物数量
    public int RiseAgainCount = 0;//复活了多少次 
    public int ThroughObstacles = 0;//本局幸存过多少障碍

    /// <summary>
    /// 拒绝评论次数
    /// </summary>
    public int _refusedToNumber = 0; 
    /// <summary>
    /// 记录是否是第一次登陆
    /// </summary>
    public int firstLogin = 0;
    /// <summary>
    /// 记录是否当天是不是第一次死亡
    /// </summary>
    public int _firstDieForEveryDay = 0;
    /// <summary>
    /// 记录是否当天是不是第一次刷新
    /// </summary>
    public int _refreshRecordForEveryDay = 0;
    /// <summary>
    /// 记录上次记录
    /// </summary>
    public int PreviousRecord = 0;
    /// <summary>
    /// 操作灵敏度
    /// </summary>
    public int _Operate = 0;
    /// <summary>
    /// 任务类型，所有游戏局数
    /// </summary>
    public int Task_GameNum = 0;
    public string skins = string.Empty;
    public string DailyBonusTime = string.Empty;
    /// <summary>
    /// 下一次礼包刷新时间
    /// </summary>
    public string PackageTime = string.Empty;
    /// <summary>
    /// 最近一次登陆时间
    /// </summary>
    public string loginTime = string.Empty;
    /// <summary>
    /// 判断当日是否显示好评
    /// </summary>
    public int _ToDayIsShowPraise = 1000;
    /// <summary>
    /// 玩家使用的语言
    /// </summary>
    public string UserLanguage = string.Empty;

    private static User _manage = null;
    /// <summary>
    /// 单例
    /// </summary>
    public static User Mange
    {
        get
        {
            if (_manage == null)
            {
                // A plain C# object, not a component; until init's load finishes, this default
                // instance is what Mange returns.
                _manage = new User();
            }
            return _manage;
        }
    }
    /// <summary>
    /// 获取数据即初始化信息
    /// </summary>
    /// <param name="callBack"></param>
    public void init(Action callBack)
    {
        PlayerPrefsExtend.Interface.GetValue<User>("user", (User param) =>
        {
            // Swaps in the loaded object; the callback runs only after a successful load, since
            // Request_WWW keeps retrying on failure.
            _manage = param;
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// 存档
    /// </summary>
    public void saveData()
    {
        // Saves Mange rather than this, so calling it on a stale instance still writes the current
        // singleton.
        PlayerPrefsExtend.Interface.Save("user", Mange);
    }
    #endregion


    #region gem
    public int Gem
    {
        get
        {
            return _gem; 
        }
    }

    public void changeGem(int value)
    {
        _gem = value; 

        saveData();
    }

    #endregion

    #region Arena
    /// <summary>
    /// 竞技场等级
    /// </summary>
    public int ArenaLevel
    {
        get
        {
            if (_arenaLevel <= 0)
            {
                return 1;
            }
            return _arenaLevel;
        }
        set
        {
            _arenaLevel = value;
            saveData();
        }
    }

    #endregion

    #region useSkin
    /// <summary>
    /// 当前使用的皮肤
    /// </summary>
    public int UseSkin
    {
        get
        {
            // A zero skin id is replaced with 3001 in the field, but it is not saved until the
            // next saveData.
            if (_useSkin == 0)
            {
                _useSkin = 3001;
            }

            return _useSkin;
        }
        set
        {
            _useSkin = value;
            saveData();
        }
    }

    /// <summary>
    /// _Skins + ID + ' ';
    /// </summary>
    private string _Skins
    {
        get
        {
            // An empty list is seeded with 3001 and saved, matching the UseSkin default.
            if (string.IsNullOrEmpty(skins))
            {
                skins = "3001";
                saveData();
            }
            return skins;
        }
    }

    /// <summary>
    /// 用户皮肤列表
    /// </summary>
    public int[] UserSkinArray
    {
        get
        {
            // Ids are separated by spaces, e.g. "3001 3005" gives {3001, 3005}; a non-numeric
            // piece makes int.Parse throw.
            string[] skinArray = _Skins.Split(' ');
            int[] userSkinArray = new int[skinArray.Length];
            for (int i = 0; i < userSkinArray.Length; i++)
            {
                userSkinArray[i] = int.Parse(skinArray[i]);
            }
            return userSkinArray;
        }
    }

    /// <summary>
    /// 添加皮肤
    /// </summary>
    /// <param name="skinId"></param>
    public void addSkin(int skinId)
    {
        // isExist stays true only when skinId is not found, and only then is it appended with a
        // leading space, e.g. "3001" plus 3005 gives "3001 3005".
        bool isExist = true;
        for (int i = 0; i < UserSkinArray.Length; i++)
        {
            if (UserSkinArray[i].Equals(skinId))
            {
                isExist = false;
                break;
            }
        }
        if (isExist)
        {
            skins = _Skins + " " + skinId;
            saveData();
        }
    }
    #endregion


    #region useTailing
    /// <summary>
    /// 当前使用特效
    /// </summary>
    public int UseTailing
    {
        get
        {
            if (_useTailing == 0)
            {
                _useTailing = 101;
            }

            return _useTailing;
        }
        set
        {
            _useTailing = value;
            saveData();
        }
    }
    #endregion


    #region showGiftvideo
    public int ShowGiftvideo
    {
        get
        {
            return showGiftvideo;
        }
        set
        {
            showGiftvideo = value;
            saveData();
        }
    }
    #endregion


    #region DailyBonus
    /// <summary>
    /// 设置领取奖励的时间
    /// </summary>
    /// <param name="cdTime"></param>
    public void setDailyBonusTime(float cdTime)
    {
        // Stores now plus cdTime seconds as text, e.g. 3600 gives a time one hour ahead.
        DailyBonusTime = DateTime.Now.AddSeconds(cdTime).ToString();
        saveData();
    }

    /// <summary>
    /// 玩家领取DailyBonus的id
    /// </summary>
    public int DailyBonusId
    {
        get
        {
            if (_dailyBonusId <= 0)
            {
                return 1;
            }

            return _dailyBonusId;
        }
        set
        {
            // Like the PackageId, TaskId and GameIntervalNum setters, this setter doesn't save;
            // the value is written at the next saveData.
            _dailyBonusId = value;
        }
    }
    #endregion


    #region PackageId
    /// <summary>
    /// 玩家礼包的id
    /// </summary>
    public int PackageId
    {
        get
        {
            return _packageId;
        }
        set
        {
            _packageId = value;
        }
    }

    public void setPackageTime(float cdTime)
    {
        // Increments the id and records the next time, then saves both together.
        PackageId += 1;
        PackageTime = DateTime.Now.AddSeconds(cdTime).ToString();
        saveData();
    }
    #endregion


    #region GoldTask
    public int TaskId
    {
        get
        {
            // Zero is written back as 1 in the field, so after the next save the stored value is
            // 1.
            if (_taskId.Equals(0))
            { _taskId = 1; }
            return _taskId;
        }
        set
        {
            _taskId = value;
        }
    }
    #endregion


    #region GameIntervalNum
    public int GameIntervalNum
    {
        get
        {
            return _gameIntervalNum;
        }

        set
        {
            _gameIntervalNum = value;
        }
    }

    public void checkLoginDay()
    {
        if (string.IsNullOrEmpty(loginTime))
        {
            // First recorded login: the interval count is set to 5 and the current time stored,
            // with no daily resets.
            _gameIntervalNum = 5;
            loginTime = DateTime.Now.ToString();
        }
        else
        {
            // Parsed with the current culture, the same one DateTime.ToString used to write it; a
            // string that doesn't parse throws FormatException.
            DateTime tempTime = Convert.ToDateTime(loginTime);
            DateTime nowTime = DateTime.Now;
            if (nowTime > tempTime)
            {
                // Only a later time with a different day or month counts as a new day, which
                // resets the package id to 1 and re-arms the three daily flags by setting them to
                // 0.
                if (nowTime.Day != tempTime.Day || nowTime.Month != tempTime.Month)
                {
                    loginTime = DateTime.Now.ToString();
                    PackageId = 1;
                    _ToDayIsShowPraise = 0;
                    _firstDieForEveryDay = 0;
                    _refreshRecordForEveryDay = 0;
                }
            }
        }

        saveData();
    }
    #endregion

    #region 拒绝好评
    public int RefusedToNumber
    {
        get
        {
            return _refusedToNumber;
        }
        set
        {
            // Any assignment adds one, whatever value is assigned, then saves.
            _refusedToNumber++;
            saveData();
        }
    }
    #endregion

    #region 当日是否显示好评
    public bool ToDayIsShowPraise
    {
        get
        {
            // The daily flags use 0 for not yet and 1000 for done; any assignment sets 1000, so
            // assigning false or true both mark it done. _ToDayIsShowPraise starts at 1000, so
            // this stays false until checkLoginDay sees a new day.
            return _ToDayIsShowPraise == 0;
        }
        set
        {
            _ToDayIsShowPraise = 1000;
            saveData();
        }
    }
    #endregion

    #region 首次登录
    public bool isFirstLogin
    {
        get
        {
            return firstLogin == 0;
        }
        set
        {
            firstLogin = 1000;
            saveData();
        }
    }
    #endregion

    #region 当天是否第一次死亡
    public bool firstDieForEveryDay
    {
        get
        {
            return _firstDieForEveryDay == 0;
        }
        set
        {
            _firstDieForEveryDay = 1000;
            saveData();
        }
    }
    #endregion

    #region 当天是否第一次刷新
    public bool refreshRecordForEveryDay
    {
        get
        {
            return _refreshRecordForEveryDay == 0;
        }
        set
        {
            // Unlike the other flags, this setter doesn't save; the flag is written at the next
            // saveData.
            _refreshRecordForEveryDay = 1000;
        }
    }
    #endregion

    #region 操作灵敏度
    public int Operate
    {
        get
        {
            // Zero means unset and reads as 5; RotateManage uses this value as its drag spin
            // speed.
            if (_Operate == 0)
            { return 5; }
            return _Operate;
        }
        set
        {
            _Operate = value;
            saveData();
        }
    }
    #endregion
}
