/*
 * Runs the end-of-round result screen, which shows the score, the best score for the current arena
 * type, the gems earned, an online gift countdown and the progress of the current challenge task.
 * show fills the texts and then calls gameObjShow. That method checks the task first: a finished
 * task opens TaskAwardUI instead, and gameObjShow is passed to addPreviousLayer so this screen can
 * reappear afterwards. Once the screen is visible, upDatePackage restarts a one-second countdown
 * to the stored package time and then makes the gift claimable. Claiming raises UpDatePackage,
 * which this class handles in upDatePackageId. Most buttons play the "Clearing" animation through
 * gotoUI before acting and hiding the window.
 */
using I2.Loc;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClearingUI : GameWindow
{
    [SerializeField, Tooltip("动画控制器")]
    private Animation anim;

    [SerializeField, Tooltip("礼包物体")]
    private GameObject giftObj;

    [SerializeField, Tooltip("当前分数")]
    private Text currentScore;

    [SerializeField, Tooltip("最高分物体")]
    private GameObject maxScoreObj;

    [SerializeField, Tooltip("最高分数")]
    private Text bestScore;

    [SerializeField, Tooltip("在线礼包时常")]
    private Text packageTime;

    [SerializeField, Tooltip("任务总进度")]
    private Text chalengeValue;

    [SerializeField, Tooltip("任务模块")]
    private GameObject task;

    [SerializeField, Tooltip("当前任务进度条")]
    private Image taskBar;

    [SerializeField, Tooltip("当前任务进度值")]
    private Text taskValue;

    [SerializeField, Tooltip("当前任务描述")]
    private Localize taskDescribe;

    [SerializeField, Tooltip("在线礼包图标")]
    private Image onlineGiftImage;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    [SerializeField, Tooltip("礼包可领取时动画")]
    private GameObject giftGo;

    [SerializeField, Tooltip("破记录特效")]
    private GameObject bestGo;

    [SerializeField, Tooltip("获得钻石")]
    private Text gemText;

    [SerializeField, Tooltip("去广告按钮")]
    private GameObject noAdsObj;

    [SerializeField, Tooltip("礼包钻石")]
    private Text giftGem;

    [SerializeField, Tooltip("感叹")]
    private GameObject plaint;

    /// <summary>
    /// Set once a task reward has been granted during this showing, so that later task checks
    /// report zero progress. show clears it.
    /// </summary>
    private bool isgetTaskAward;

    /// <summary>
    /// Cached gem-drop position. Zero means it has not been computed yet.
    /// </summary>
    private Vector2 _gemDorpVec;
    private Vector2 gemDorpVec
    {
        get
        {
            // The value is computed on first use from giftObj's RectTransform. If the sum happens
            // to be exactly zero, it is recomputed on every read.
            if (_gemDorpVec == Vector2.zero)
            {
                RectTransform rectTransform = giftObj.transform as RectTransform;

                // This is the sum of localPosition and anchoredPosition3D plus a fixed offset,
                // with z dropped by the Vector2 conversion. For example, a localPosition of
                // (100,50) and an anchoredPosition3D of (10,0) give (90,-53).
                _gemDorpVec = rectTransform.localPosition + rectTransform.anchoredPosition3D + new Vector3(-20,-103, 0);
            }
            return _gemDorpVec;
        }
    }
	
	public override void init()
	{
        // Registers upDatePackageId, which runs after the gift is claimed in onResulit_GetPackage.
        EventManage.Manage.AddEventListener(EventKey.UpDatePackage,upDatePackageId);
	}

    public void show(bool isBreakARecord,int score,int gemNum)
    {
        // Concatenating the int with string.Empty converts it to text.
        currentScore.text = score + string.Empty;
        gemText.text = "+" + gemNum;
        if (ArenaManage.Manage.CurrentArenaType.Equals( ArenaType.StageMode))
        {
            bestScore.text = User.Mange.StageMaxScore + string.Empty;
        }
        else
        {
            bestScore.text = User.Mange.EndlessScore + string.Empty;
        }
        // This must be cleared before gameObjShow so that upDateTask reads the real progress for
        // this round.
        isgetTaskAward = false;
        gameObjShow();
        // The new-record effect and the plain best-score display are mutually exclusive.
        bestGo.SetActive(isBreakARecord);
        maxScoreObj.SetActive(!isBreakARecord);
        GA_Ctrl.click_rankshare(isBreakARecord);
        GA_Ctrl.JieSuan_VideoLoaded(GameManage.Interface.IsRewardVideoAdLoaded);
        GA_Ctrl.Gift_VideoLoaded(GameManage.Interface.IsRewardVideoAdLoaded);
    }
    
    #region 当在线礼包领取之后
    /// <summary>
    /// Ids at or beyond the table count mean every gift is claimed, so the gift is hidden and the
    /// id moves past the table.
    /// </summary>
    private void upDatePackageId(object obj)
    {
        int packageId =(int)obj;
        // Ids below the table count still have a following gift, so the wait time for the next
        // countdown is taken from this id's row.
        if (packageId<DataManage.Manage.getTable<PackageData>().table.Count)
        {
            packageId = Mathf.Clamp(packageId, 1,DataManage.Manage.getTable<PackageData>().table.Count);
            PackageData data = DataManage.Manage.getTable<PackageData>().getData(packageId);
            User.Mange.setPackageTime(data.waitTime);
            upDatePackage();
        }
        else
        {
            User.Mange.PackageId = packageId + 1;
            giftObj.SetActive(false);
        }
    }

    private void upDatePackage()
    {
        if (gameObject.activeSelf)
        {
            // Coroutines cannot run on an inactive object, so the restart only happens while the
            // window is shown. Stopping by name first keeps a single countdown, and it only works
            // because the coroutine was started by name.
            StopCoroutine("upDatePackageTime");
            StartCoroutine("upDatePackageTime");
        }
    }
    
    private IEnumerator upDatePackageTime()
    {
        // PackageId values up to the table count still have a gift to show.
        if (User.Mange.PackageId <= DataManage.Manage.getTable<PackageData>().table.Count)
        {
            DateTime pauseT = Convert.ToDateTime(User.Mange.PackageTime);
            DateTime resumeT = DateTime.Now;
            // If the target time has already passed, the gift is claimable right away.
            if (resumeT >= pauseT)
            {
                upDateTimeShow(0);
            }
            else
            {
                TimeSpan ts1 = new TimeSpan(pauseT.Ticks);
                TimeSpan ts2 = new TimeSpan(resumeT.Ticks);
                TimeSpan tsSub = ts1.Subtract(ts2).Duration();
                // The remaining time is truncated to whole seconds.
                int seconds = (int)tsSub.TotalSeconds;
                while (seconds > 0)
                {
                    // The counter is decremented before each display. With 3 seconds left, the
                    // timer shows 00:00:02 and then 00:00:01 one second apart, and the third tick
                    // passes 0, which switches to the claimable state.
                    seconds--;
                    upDateTimeShow(seconds);
                    yield return new WaitForSeconds(1f);
                }
            }
        }
        else
        {
            giftObj.SetActive(false);
        }
    }

    private void upDateTimeShow(int seconds)
    {
        // At zero, the award for the current PackageId is shown and the icon accepts clicks again.
        if (seconds<=0)
        {
            PackageData data = DataManage.Manage.getTable<PackageData>().getData(User.Mange.PackageId);
            giftGem.text = "+" + data.AwardNum;
            onlineGiftImage.raycastTarget = true;
            packageTime.gameObject.SetActive(false);
            giftGo.SetActive(true);
        }
        else
        {
            TimeSpan ts = new TimeSpan(0, 0, seconds);
            // TimeSpan prints as hh:mm:ss, so 75 seconds appears as "00:01:15".
            packageTime.text = ts.ToString();
            if (!packageTime.gameObject.activeSelf)
            {
                packageTime.gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region on按钮回调
    public void btnCallBack_GetPackage()
    {
        GA_Ctrl.JieSuan_GiftClick();
        GA_Ctrl.Gift_VideoWatchClick();
        SoundManager.Manage.playEffectById(1001);
        // The claim is applied immediately with a successful result.
        onResulit_GetPackage(true);
    }

    private void onResulit_GetPackage(bool resulit)
    {
        if (resulit)
        {
            // Clicks and the ready effect are disabled first, so the gift cannot be claimed twice
            // before the next countdown.
            onlineGiftImage.raycastTarget = false;
            giftGo.SetActive(false);
            int packageId = User.Mange.PackageId;
            // The row is read before the event is raised, because the event handler can change
            // PackageId.
            PackageData data = DataManage.Manage.getTable<PackageData>().getData(packageId);
            EventManage.Manage.InvokeEvent(EventKey.UpDatePackage, packageId);
            GemManage.Instance.onGemChange(data.AwardNum, gemDorpVec);
        }
    }

    public void btnCallBack_ReturnHall()
    {
        GA_Ctrl.JieSuan_GoHomeClick();
        SoundManager.Manage.playEffectById(1001);
        // isReturn is false, so no previous layer is registered and this screen does not come
        // back.
        gotoUI(() =>
        {
            EventManage.Manage.InvokeEvent(EventKey.ReturnToTheHall, null);
        }, false);
    }

    public void btnCallBack_restar()
    {
        SoundManager.Manage.playEffectById(1001);
        gotoUI(() =>
        {
            EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
        }, false);
        GA_Ctrl.JieSuan_RestarClick();
    }

    public void btnCallBack_Skin()
    {
        SoundManager.Manage.playEffectById(1001);
        gotoUI(() =>
        {
            // This uses the default isReturn, so gameObjShow is registered and the result screen
            // reappears after the store.
            WindowManage.Manage.createWindow<StoreUI>(WindowID.StoreUI, (StoreUI storeUI) =>
            {
                storeUI.show();
            });
        });
    }

    public void btnCallBack_Seting()
    {
        SoundManager.Manage.playEffectById(1001);
        gotoUI(() =>
        {
            WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (SetingUI ws) =>
            {
                ws.showSeting();
            });
        });
    }
	
    public void btnCallBack_Twitter()
    {
        btnCallBack_ReturnHall();
    }

    public void btnCallBack_notAds()
    {
        // The result arrives in onResulit_ads. A failed purchase leaves everything unchanged.
        ZALNERIO.IAPCtrl.BuyProduct("1001",onResulit_ads);
    }

    private void onResulit_ads(bool resulit)
    {
        if (resulit)
        {
            GameManage.Interface.isNoAds=true;
            noAdsObj.SetActive(false);
        }
    }
    #endregion

    
	#region 动画回调
    private void gotoUI(Action actionCallBak, bool isReturn = true)
    {
        // The mask blocks input while the closing animation plays.
        mask.SetActive(true);
        if (isReturn)
        {
            WindowManage.Manage.addPreviousLayer(gameObjShow);
        }
        // When the animation finishes, the action runs first and only then is this window hidden.
        playFinishAnimation(anim, "Clearing", delegate {
            actionCallBak();
            gameObject.SetActive(false); }, -1);
    }

    private void gameObjShow()
    {
        mask.SetActive(false);
        // The window is activated and animated only when upDateTask did not just complete a task.
        // Otherwise TaskAwardUI is shown, and gameObjShow runs again on return.
        bool isAccomplish = false;
        upDateTask(ref isAccomplish);
        if (!isAccomplish)
        {
            gameObject.SetActive(true);
            anim.Play("Clearing");
            plaint.SetActive(WindowManage.Manage.isShowPlaint);
            upDatePackage();
        }
    }

    private void upDateTask(ref bool isAccomplish)
    {
        int totalTask = DataManage.Manage.getTable<TaskData>().table.Count;

        // TaskId is 1-based. Once it passes the table count, every task is done and the task block
        // is hidden.
        if (User.Mange.TaskId<= totalTask)
        {
            chalengeValue.text = string.Format("{0:D}/{1:D}", User.Mange.TaskId, totalTask);

            TaskData data = DataManage.Manage.getTable<TaskData>().getData(User.Mange.TaskId);
            int param = 0;
            // Each task type reads a different user counter. An unknown type leaves the progress
            // at 0.
            switch (data.type)
            {
                case 1:
                    param = User.Mange.Task_GameNum;
                    break;
                case 2:
                    param = User.Mange.EndlessScore;
                    break;
                case 3:
                    param = User.Mange.ArenaLevel;
                    break;
                case 4:
                    param = User.Mange.UserSkinArray.Length;
                    break;
                case 5:
                    param = User.Mange.SinglePassMaxNum;
                    break;
                case 6:
                    param = User.Mange.RiseAgainCount;
                    break;
                case 7:
                    param = User.Mange.ThroughObstacles;
                    break;
            }
            taskDescribe.SetTerm(data.task);
            // After a reward in this showing, the next task starts at 0, so it cannot complete
            // again on the return call.
            param = isgetTaskAward ? 0 : param;
            isAccomplish = param >= data.param;
            // Progress is capped for display. With a target of 10 and progress of 12, the display
            // shows 10/10 with a full bar. Progress of 4 shows 4/10 and fills 0.4 of the bar.
            param = isAccomplish ? data.param : param;
            taskValue.text = string.Format("{0:D}/{1:D}", param, data.param);
            taskBar.fillAmount = Mathf.Clamp01(param / (data.param * 1f));

            if (isAccomplish)
            {
                // Only the per-task counters are reset. The endless score, arena level and skin
                // count are left as they are.
                User.Mange.Task_GameNum = 0;
                User.Mange.SinglePassMaxNum=0;
                User.Mange.RiseAgainCount = 0;
                User.Mange.ThroughObstacles=0;
                // gameObjShow is registered before TaskAwardUI opens, so closing the award brings
                // this screen back.
                WindowManage.Manage.addPreviousLayer(gameObjShow);
                WindowManage.Manage.createWindow<TaskAwardUI>(WindowID.TaskAwardUI, (TaskAwardUI taskAwardUI) =>
                {
                    taskAwardUI.showTaskAward(data.param, data.AwardNum, data.task);
                });
                isgetTaskAward = true;

                // The analytics call below reports the id after this increment.
                User.Mange.TaskId++;
            }
            GA_Ctrl.click_Challenge(User.Mange.TaskId + string.Empty, isAccomplish);
           
        }
        else
        {
            task.SetActive(false);
        }
    }
	#endregion
}
