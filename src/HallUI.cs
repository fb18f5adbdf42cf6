/*
 * Runs the main hall menu, which shows the best stage and endless scores. The two mode buttons
 * play the hall animation, then set the arena type, raise GameEnterArena and hide the hall. The
 * store, settings and sign-in buttons go through gotoUI instead. gotoUI raises the mask, registers
 * returnCallBack as the previous layer and opens the target window after the animation.
 * returnCallBack later clears the mask and replays the hall animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HallUI : GameWindow
{
    [Space(20)]
    [SerializeField, Tooltip("动画")]
    private Animation anim;

    [SerializeField, Tooltip("遮罩")]
    private GameObject mask;

    [SerializeField, Tooltip("分数文本数组")]
    private Text[] scoreTextAry;

    [SerializeField, Tooltip("感叹")]
    private GameObject plaintObj;

    #region 初始化
    public void init()
    {
        // Index 0 holds the stage score and index 1 the endless score, so the array needs at least
        // two entries.
        scoreTextAry[0].text = User.Mange.StageMaxScore + string.Empty;
        scoreTextAry[1].text = User.Mange.EndlessScore + string.Empty;
        plaintObj.SetActive(WindowManage.Manage.isShowPlaint);
        gameObject.SetActive(true);  
    }
    #endregion
    #region On按钮回调
    public void btnCallBack_StageMode()
    {
        SoundManager.Manage.playEffectById(1001);
        playFinishAnimation(anim, "HallAnimation", () =>
        {
            ArenaManage.Manage.setArenaType(ArenaType.StageMode);
            EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        },-2.5f);
	}

    public void btnCallBack_EndlessMode()
    {
        SoundManager.Manage.playEffectById(1001);
        playFinishAnimation(anim, "HallAnimation", () =>
        {
            ArenaManage.Manage.setArenaType(ArenaType.EndlessMode);
            EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        }, -2.5f);
    }

    public void btnCallBack_Skin()
    {
        GA_Ctrl.click_Skin();
        gotoUI(() =>
        {
            WindowManage.Manage.createWindow<StoreUI>(WindowID.StoreUI, (StoreUI storeUI) =>
            {
                storeUI.show();
            });
        });
    }

    public void btnCallBack_Seting()
    {
        GA_Ctrl.click_Set();
        gotoUI(() =>
        {
            WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (SetingUI ws) =>
            {
                ws.showSeting();
            });
        });
    }

    public void btnCallBack_Sign()
    {
        // This passes true to show, so the daily bonus panel displays its back button.
        gotoUI(() =>
        {
            WindowManage.Manage.createWindow<DailyBonusUI>(WindowID.DailyBonusUI, (DailyBonusUI dailyBonusUI) =>
            {
                dailyBonusUI.show(true);
            });
        });
    }
    #endregion
    #region 动画回调

    public void returnCallBack()
    {
        mask.SetActive(false);
        gameObject.SetActive(true);
        plaintObj.SetActive(WindowManage.Manage.isShowPlaint);
        anim.Play("HallAnimation");
    }


    private void gotoUI(Action actionCallBak)
    {
        // gotoUI plays the click sound itself, which is why the store, settings and sign-in
        // buttons do not play it.
        SoundManager.Manage.playEffectById(1001);
        mask.SetActive(true);
        WindowManage.Manage.addPreviousLayer(returnCallBack);
        // Unlike the result screen, the hall is not hidden here. Only the mask stays up until
        // returnCallBack.
        playFinishAnimation(anim, "HallAnimation", () =>
        {
            actionCallBak();
        }, -1f);
    }
	#endregion
}
