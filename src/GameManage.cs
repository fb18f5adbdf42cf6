/*
 * Drives one play session from login to results. After login it restores the language, hall and
 * ball, then either drops a first-time player straight into a stage or shows the hall. Most
 * transitions arrive as EventManage events registered in Start, and most go through the
 * CurrentGameState setter, whose switch toggles the hall and battle UI, ball, camera, rotation and
 * gem display. A run goes through ArenaInit, the ball's free fall, InGame, scoring per checkpoint,
 * death, an optional single revive, then GameOver. At GameOver, onClearing records stats, pays out
 * gems and opens the results or turntable window. PlayScore, gemCount and isAlreadyRiseAgain hold
 * one run's totals and are reset only in onClearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class GameManage : SingleClass<GameManage>
{
    [SerializeField, Tooltip("旋转管理器")]
    private RotateManage rotateManage;

    [SerializeField, Tooltip("小球管理器")]
    private BallManage ballManage;

    [SerializeField, Tooltip("相机管理器")]
    private CameraManage cameraManage;

    [SerializeField, Tooltip("战斗界面管理器")]
    private BattleUIManage battleUIManage;

    [SerializeField, Tooltip("大厅界面管理器")]
    private HallUIManage hallUIManage;

    [SerializeField, Tooltip("积分公告管理器")]
    private AffieManage affieManage;

    /// <summary>
    /// Found on this same GameObject the first time a language is set, and cached afterwards.
    /// </summary>
    private SetLanguage _languageManage;
    private SetLanguage languageManage
    {
        get
        {
            if (_languageManage == null)
            {
                _languageManage = transform.GetComponent<SetLanguage>();
            }
            return _languageManage;
        }
    }

    //游戏积分
    private int _playScore;
    public int PlayScore
    {
        get
        {
            return _playScore;
        }
        set
        {
            _playScore = value;
            // Every assignment broadcasts the new total on PlayScoreChange, including the reset to
            // 0 in onClearing, so listeners also receive zero between runs.
            EventManage.Manage.InvokeEvent(EventKey.PlayScoreChange, PlayScore);
        }
    }

    /// <summary>
    /// Height of the ball when its free fall ends, recorded in onPlayFreeFallEnd at the start of
    /// each arena.
    /// </summary>
    [HideInInspector]
    public float ballFallingPosY;

    private GameState _currentGameState;
    public GameState CurrentGameState
    {
        get
        {
            return _currentGameState;
        }
        set
        {
            // The side effects run before the backing field is written, so code called from this
            // switch still reads the previous state through the getter.
            switch (value)
            {
                // Hall: clears arena leftovers, hides the battle UI, rebuilds the hall and moves
                // the ball and camera to their hall setup.
                case GameState.InHall:
                    ArenaManage.Manage.clearingSurvive();
                    battleUIManage.gameObject.SetActive(false);
                    hallUIManage.init();
                    ballManage.onHall();
                    cameraManage.onHall();
                    GemManage.Instance.setGemActive(true);
                    break;
                // Playing: levels the arena back to zero rotation, resets the ball and enables
                // rotation. The guidance panel appears only while the first-login flag is set, and
                // that flag is then cleared.
                case GameState.InGame:
                    battleUIManage.showMask(false);
                    battleUIManage.showMain();
                    hallUIManage.gameObject.SetActive(false);
                    ArenaManage.Manage.AllBuilding.localEulerAngles = Vector3.zero;
                    ballManage.reset();
                    rotateManage.setRotateState(true);
                    if (User.Mange.isFirstLogin)
                    {
                        battleUIManage.showGuidance();
                        User.Mange.isFirstLogin = false;
                    }
                    else
                    {
                        battleUIManage.hideGuidance();
                    }
                    GemManage.Instance.setGemActive(false);
                    break;
                // Stop only freezes rotation and shows the mask. It is used for deaths and
                // promotion as well as doGameStop, and the InGame case undoes both.
                case GameState.Stop:
                    rotateManage.setRotateState(false);
                    battleUIManage.showMask(true);
                    break;
                // GameOver runs the whole results step in onClearing, then shows the gem display
                // again.
                case GameState.GameOver:
                    onClearing();
                    GemManage.Instance.setGemActive(true);
                    break;
            }
            // The banner request is made on every assignment, whatever the state, including
            // repeated assignments of the same state.
            AdMgr.Instance.ShowBannerAd();
            _currentGameState = value;
        }
    }

    public bool IsRewardVideoAdLoaded
    {
        get
        {
            return false;
        }
    }

    public bool isNoAds
    {
        get
        {
            return PlayerPrefs.HasKey("NoAsd");
        }
        set
        {
            PlayerPrefs.SetInt("NoAsd", 1);
        }
    }

    /// <summary>
    /// Set once the player has used the single revive of a run, so a second death goes straight to
    /// clearing.
    /// </summary>
    private bool isAlreadyRiseAgain;
    /// <summary>
    /// Real time when the current arena was entered, used for the play-time stats in onClearing.
    /// </summary>
    private float enterArenaTime;
    /// <summary>
    /// Real time when login finished, used to report how long the first home screen lasted before
    /// the first game.
    /// </summary>
    private float firstStarGame;
    /// <summary>
    /// Gems earned in the current run, paid out in one go in onClearing.
    /// </summary>
    private int gemCount;

    void Start()
    {
        // The handlers are attached before the login call below, so events raised once the user is
        // loaded, such as the end of the ball's free fall, already have listeners.
        EventManage.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
        EventManage.Manage.AddEventListener(EventKey.GameArenaBePromoted, onArenaBePromoted);
        EventManage.Manage.AddEventListener(EventKey.GameContinue, gameToContinue);
        EventManage.Manage.AddEventListener(EventKey.GameClearing, gameOver);
        EventManage.Manage.AddEventListener(EventKey.ReturnToTheHall, onReturnToTheHall);
        EventManage.Manage.AddEventListener(EventKey.PlayFreeFallEnd, onPlayFreeFallEnd);
        EventManage.Manage.AddEventListener(EventKey.PlayDie, onPlayerDie);
        // When the play state turns true, time is slowed briefly by setingGameTime; a false value
        // is ignored.
        EventManage.Manage.AddEventListener(EventKey.PlayStateChange, delegate(object obj)
        {
            if ((bool)obj)
            {
                StartCoroutine(setingGameTime());
            }
        });
        EventManage.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateScore);

        // Static tables are loaded before login, so the login callback can read PackageData and
        // the other tables.
        DataManage.Manage.initForeverTable();
        NotificationTools.Tools.Init();
        NativeConnect.Connect.callLogin(string.Empty, onLoginSuccess, onChange);
    }

    /// <summary>
    /// Passed to callLogin as its second callback; it closes open windows and then runs the same
    /// post-login setup as a normal login.
    /// </summary>
    private void onChange(string info)
    {
        WindowManage.Manage.resetWindow();
        onLoginSuccess(string.Empty);
    }

    private void onLoginSuccess(string callBack)
    {
        // Everything below runs inside User.Mange.init's callback, once the user's saved data is
        // available.
        User.Mange.init(delegate
        {
            // The SDK id is reported when present; otherwise the device code is reported instead.
            string sdkOpenId = string.IsNullOrEmpty(NativeConnect.Connect.SDKOpenId) ? NativeConnect.Connect.DeviceCode : NativeConnect.Connect.SDKOpenId;
            NativeConnect.Connect.callReportRoleInfo(sdkOpenId);
            // A stored language is applied, or CN when none is stored. SetLanguageStart below may
            // then replace it, on the first run only, with one picked from the system language.
            if (string.IsNullOrEmpty(User.Mange.UserLanguage))
            {
                setLanguage("CN");
            }
            else
            {
                setLanguage(User.Mange.UserLanguage);
            }
            SetLanguageStart();
            hallUIManage.resetHall();
            ballManage.init();

            // An empty package time marks a user seen for the first time. In that case the package
            // timer starts from row 1's wait time and the open-game event is reported once.
            if (string.IsNullOrEmpty(User.Mange.PackageTime))
            {
                PackageData packageData = DataManage.Manage.getTable<PackageData>().getData(1);
                User.Mange.setPackageTime(packageData.waitTime);
                GA_Ctrl.OpenGame();
            }

            User.Mange.checkLoginDay();
            GemManage.Instance.init();
            firstStarGame = Time.realtimeSinceStartup;
            // A first login skips the hall and starts a stage at once; later logins open the hall.
            if (User.Mange.isFirstLogin)
            {
                ArenaManage.Manage.setArenaType(ArenaType.StageMode);
                ArenaInit(null);
            }
            else
            {
                CurrentGameState = GameState.InHall;
                Invoke("ContinuousOnline", 300f);
            }
        });
    }

    private void ContinuousOnline()
    {
    }

    /// <summary>
    /// Handles GameEnterArena and is also called directly on first login. It resets the arena and
    /// starts the ball's free fall, and play begins only when PlayFreeFallEnd arrives.
    /// </summary>
    private void ArenaInit(object obj)
    {
        ArenaManage.Manage.reset();
        enterArenaTime = Time.realtimeSinceStartup;
        battleUIManage.init();
        ballManage.doFreeFall();
        GemManage.Instance.setGemActive(false);
        WindowManage.Manage.clearPreviousLayer();

        // GameNum is zero only before the first finished run, because onClearing increments it.
        if (User.Mange.GameNum == 0)
        {
            GA_Ctrl.PlayFirstHomeScreen(Time.realtimeSinceStartup - firstStarGame);
            GA_Ctrl.EnterGame();
        }
    }

    private void onPlayFreeFallEnd(object obj)
    {
        ballFallingPosY = ballManage.transform.position.y;
        // Checkpoint creation starts before the state switches to InGame, so the first checkpoint
        // is already requested when rotation is enabled.
        StartCoroutine(startCreate());
        CurrentGameState = GameState.InGame;
    }

    /// <summary>
    /// Raises five CreateCheckPoint events, one per physics step, rather than all in one frame.
    /// </summary>
    private IEnumerator startCreate()
    {
        int i = 0;
        while (i < 5)
        {
            EventManage.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
            yield return new WaitForFixedUpdate();
            i++;
        }
    }

    private void upDateScore(object obj)
    {
        // The payload is the number of obstacles passed at once, and zero or less changes nothing.
        // Example: 4 with a fraction of 10 adds 40 points and 2 gems, since each obstacle past the
        // second earns one gem.
        int count = (int)obj;
        if (count > 0)
        {
            User.Mange.ThroughObstacles++;

            if (User.Mange.SinglePassMaxNum < count)
            {
                User.Mange.SinglePassMaxNum = count;
            }

            int score = count * ArenaManage.Manage.fraction;
            PlayScore += score;

            if (count > 2)
            {
                gemCount += (count - 2);
            }

            affieManage.showAffie(score, count);
        }
    }

    public void doGameStop()
    {
        CurrentGameState = GameState.Stop;
    }

    /// <summary>
    /// Only one revive per run: the first death offers it, and after gameToContinue has run, a
    /// second death raises GameClearing, which ends the run.
    /// </summary>
    private void onPlayerDie(object obj)
    {
        CurrentGameState = GameState.Stop;
        battleUIManage.hideMain();

        if (isAlreadyRiseAgain)
        {
            EventManage.Manage.InvokeEvent(EventKey.GameClearing, null);
        }
        else
        {
            battleUIManage.doRiseAgain();
        }
    }

    /// <summary>
    /// Puts the ball back at the arena's continue point, resumes play and marks the revive as used.
    /// </summary>
    private void gameToContinue(object obj)
    {
        ArenaManage.Manage.onContinue();
        ballManage.transform.position = new Vector3(0.6f, ArenaManage.Manage.getContinuePoint, 0f);
        CurrentGameState = GameState.InGame;
        User.Mange.RiseAgainCount++;
        User.Mange.GameIntervalNum = 0;
        isAlreadyRiseAgain = true;
    }

    private void gameOver(object obj)
    {
        CurrentGameState = GameState.GameOver;
    }

    /// <summary>
    /// Reached only through the GameOver state. The counters rise first, so GameNum already equals
    /// 1 at the end of the first run, which the first-game stat below checks.
    /// </summary>
    private void onClearing()
    {
        User.Mange.GameNum++;
        User.Mange.Task_GameNum++;
        User.Mange.GameIntervalNum++;

        bool isBreakARecord = false;
        string modeString;
        int modeFinishCount;

        // A record is flagged when this run beats the stored best of its mode; endless mode also
        // counts record refreshes.
        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            if (PlayScore > User.Mange.StageMaxScore)
            {
                User.Mange.StageMaxScore = PlayScore;
                isBreakARecord = true;
            }
            User.Mange.GameNum_Level++;
            modeString = "Level mode";
            modeFinishCount = User.Mange.GameNum_Level;
            GA_Ctrl.Level(User.Mange.ArenaLevel, false);
        }
        else
        {
            if (PlayScore > User.Mange.EndlessScore)
            {
                User.Mange.EndlessScore = PlayScore;
                isBreakARecord = true;
                User.Mange.RefreshRecord++;
            }
            User.Mange.GameNum_Less++;
            modeString = "Endless mode";
            modeFinishCount = User.Mange.GameNum_Less;
        }
        
        // The run's gems are added to the stored total at once, without the coin animation.
        GemManage.Instance.onGemChange(gemCount);

        // Play time is reported scaled by 0.6 and rounded up; for example, 50 real seconds gives
        // 30.
        int playSeconds = Mathf.CeilToInt((Time.realtimeSinceStartup - enterArenaTime) * 0.6f);
        if (User.Mange.GameNum == 1)
        {
            GA_Ctrl.FirstGamePlayNumber(playSeconds);
        }
        else
        {
            GA_Ctrl.EndlessLevelPlayTimeORHitScore(playSeconds, PlayScore);
        }

        // getArenaGem here and score below are copies, because PlayScore and gemCount are reset at
        // the end of this method and the turntable callback may run later.
        int getArenaGem = gemCount;

        // Endless runs may show the turntable first: on the day's first death, on beating the
        // previous run's score while the daily flag is still set, or on any score above 1000. The
        // results window then opens from the turntable's callback.
        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode))
        {
            bool isShow = false;
            if (User.Mange.firstDieForEveryDay)
            {
                User.Mange.firstDieForEveryDay = false;
                isShow = true;
            }
            else if (PlayScore > User.Mange.PreviousRecord && User.Mange.refreshRecordForEveryDay)
            {
                User.Mange.refreshRecordForEveryDay = false;
                isShow = true;
            }
            else if (PlayScore > 1000)
            {
                isShow = true;
            }

            if (isShow)
            {
                int score = PlayScore;
                WindowManage.Manage.createWindow<Turntable>(WindowID.Turntable, delegate (Turntable turntable)
                {
                    turntable.showTurntable(delegate (bool ad)
                    {
                        showClearing(isBreakARecord, score, getArenaGem);
                    });
                });
            }
            else
            {
                showClearing(isBreakARecord, PlayScore, getArenaGem);
            }

            // The previous-run score is written after the comparison above, so the next run is
            // compared with this one.
            User.Mange.PreviousRecord = PlayScore;
        }
        else
        {
            showClearing(isBreakARecord, PlayScore, getArenaGem);
        }

        // Per-run state is cleared here, ready for the next arena.
        PlayScore = 0;
        gemCount = 0;
        isAlreadyRiseAgain = false;
        GA_Ctrl.click_Mode(ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode) ? "Stage" : "Endless");
        GA_Ctrl.PlayerCount(modeString, modeFinishCount);
    }

    private void showClearing(bool isBreakARecord, int score, int gemNum)
    {
        WindowManage.Manage.createWindow<ClearingUI>(WindowID.ClearingUI, delegate (ClearingUI clearingUI)
        {
            clearingUI.show(isBreakARecord, score, gemNum);
        });
    }

    /// <summary>
    /// Maps a level number to its drop row, built on first use from LevelDropData ids 1 through the
    /// row count. When two rows share a level, the first one read is kept.
    /// </summary>
    private Dictionary<int, LevelDropData> _checkpointDropDic;
    private Dictionary<int, LevelDropData> checkpointDropDic
    {
        get
        {
            if (_checkpointDropDic == null)
            {
                _checkpointDropDic = new Dictionary<int, LevelDropData>();
                for (int i = 1; i <= DataManage.Manage.getTable<LevelDropData>().table.Count; i++)
                {
                    LevelDropData dropData = DataManage.Manage.getTable<LevelDropData>().getData(i);
                    // Inside this block the property returns the field just assigned, so these
                    // calls reach the same dictionary.
                    if (!checkpointDropDic.ContainsKey(dropData.leveldrop))
                    {
                        checkpointDropDic.Add(dropData.leveldrop, dropData);
                    }
                }
            }
            return _checkpointDropDic;
        }
    }

    /// <summary>
    /// Promotion pauses play and opens the promotion window with showPromotedAward as its callback.
    /// It then reports the level as passed, and raises and applies the arena level.
    /// </summary>
    private void onArenaBePromoted(object obj)
    {
        SoundManager.Manage.playEffectById(3004);
        CurrentGameState = GameState.Stop;
        WindowManage.Manage.createWindow<PromotedUI>(WindowID.PromotedUI, delegate (PromotedUI promotedUI)
        {
            promotedUI.showPromoted(User.Mange.ArenaLevel, showPromotedAward);
        });
        GA_Ctrl.Level(User.Mange.ArenaLevel, true);
        User.Mange.ArenaLevel++;
        ArenaManage.Manage.setArenaLeve(User.Mange.ArenaLevel);
    }

    /// <summary>
    /// Levels with a drop row unlock that row's skin; other levels get the turntable. Each path
    /// ends in GameEnterArena, which starts the next arena through ArenaInit. The interstitial ad
    /// always wraps it on the skin path, and on the turntable path only when the turntable asks for
    /// it.
    /// </summary>
    private void showPromotedAward(int level)
    {
        if (checkpointDropDic.ContainsKey(level))
        {
            ShopData shopData = DataManage.Manage.getTable<ShopData>().getData(checkpointDropDic[level].productid);
            User.Mange.addSkin(shopData.resource);
            WindowManage.Manage.createWindow<SkinUnlockUI>(WindowID.SkinUnlockUI, delegate (SkinUnlockUI skinUnlockUI)
            {
                skinUnlockUI.show(shopData.resource, checkpointDropDic[level].localization, delegate (int skinid)
                {
                    AdMgr.Instance.ShowInterAd(() => {
                        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
                    });
                });
            });
        }
        else
        {
            WindowManage.Manage.createWindow<Turntable>(WindowID.Turntable, delegate (Turntable turntableUI)
            {
                turntableUI.showTurntable(delegate (bool showInterAd)
                {
                    if (showInterAd)
                    {
                        AdMgr.Instance.ShowInterAd(() => {
                            EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
                        });
                    }
                    else
                    {
                        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
                    }
                });
            });
        }
    }

    private void onReturnToTheHall(object obj)
    {
        // The window history is cleared before the hall state rebuilds the hall UI.
        WindowManage.Manage.clearPreviousLayer();
        CurrentGameState = GameState.InHall;
    }

    private IEnumerator setingGameTime()
    {
        // At a time scale of 0.01, the scaled wait of 0.8 × 0.01 = 0.008 seconds lasts about 0.8
        // real seconds, after which normal speed returns.
        Time.timeScale = 0.01f;
        yield return new WaitForSeconds(0.8f * Time.timeScale);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The applied code is also stored on the user and saved, and onLoginSuccess reads it back on
    /// the next login.
    /// </summary>
    public void setLanguage(string _Language)
    {
        languageManage._Language = _Language;
        languageManage.ApplyLanguage();
        User.Mange.UserLanguage = _Language;
        User.Mange.saveData();
    }

    /// <summary>
    /// Runs once per install: the SetLanguage key is written before the switch, so later logins
    /// return at once and keep the stored language. Unlisted system languages fall back to EN, and
    /// both Chinese and ChineseSimplified map to CN.
    /// </summary>
    public void SetLanguageStart()
    {
        if (PlayerPrefs.HasKey("SetLanguage"))
        {
            return;
        }

        PlayerPrefs.SetString("SetLanguage", "true");

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                Debug.LogError("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.English:
                Debug.LogError("当前语言EN");
                setLanguage("EN");
                break;
            case SystemLanguage.French:
                Debug.LogError("当前语言FR");
                setLanguage("FR");
                break;
            case SystemLanguage.German:
                Debug.LogError("当前语言DE");
                setLanguage("DE");
                break;
            case SystemLanguage.Japanese:
                Debug.LogError("当前语言JP");
                setLanguage("JP");
                break;
            case SystemLanguage.Korean:
                Debug.LogError("当前语言KO");
                setLanguage("KO");
                break;
            case SystemLanguage.Russian:
                Debug.LogError("当前语言RU");
                setLanguage("RU");
                break;
            case SystemLanguage.Chinese:
                Debug.LogError("当前语言CN");
                setLanguage("CN");
                break;
            case SystemLanguage.ChineseTraditional:
                Debug.LogError("当前语言TW");
                setLanguage("TW");
                break;
            default:
                Debug.LogError("当前默认语言EN");
                setLanguage("EN");
                break;
        }
    }

    public void onQuitGame(string param)
    {
        Application.Quit();
    }

    void OnApplicationFocus(bool focus)
    {
    }
}
