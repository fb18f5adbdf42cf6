/*
 * Drives the battle HUD: init switches the shared fill bar between stage progress and endless
 * energy, and the event callbacks registered in Start then keep score, bar and guidance up to
 * date. Other code calls the public show and hide methods to toggle the main panel, guidance and
 * mask, and doRiseAgain opens the revive window with the bar's current fill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIManage : MonoBehaviour
{

    [SerializeField,Tooltip("战斗主界面UI")] private GameObject mainUI;
    [SerializeField,Tooltip("当前分数")] private Text currentScore;
    [SerializeField,Tooltip("最高分数")] private Text bestScore;
    [SerializeField,Tooltip("进度条")] private Image bar;
    [SerializeField,Tooltip("当前赛场等级")] private Text currentLevel;
    [SerializeField,Tooltip("赛场遮罩")] private Image mask;
    [SerializeField,Tooltip("新手引导")] private GameObject guidance;
    [SerializeField,Tooltip("等级")] private GameObject levelObj;
    [SerializeField,Tooltip("能量")] private GameObject energyObj;

    [SerializeField,Tooltip("内容区域")] private RectTransform content;
    

    /// <summary>
    /// Checkpoints counted toward the bar in stage mode; set by init and raised by each
    /// ThroughCheckPoint event.
    /// </summary>
    private float barValue;

    // Use this for initialization
    void Start()
    {
        // Callbacks receive the event payload as object; score is shown through ToString, while
        // energy must arrive as a boxed float.
        EventManage.Manage.AddEventListener(EventKey.PlayScoreChange, upDateScore);
        EventManage.Manage.AddEventListener(EventKey.PlayEnergyChange, upDateEnergy);
        EventManage.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateProgress);

        // On full-screen devices the content area is lowered once, at start.
        if (FullScreenAdaptation.Manage.isFullScreen)
        {
            onFullScreenAdapatation();
        }
    }

    private void onFullScreenAdapatation()
    {
        Vector2 vec = content.anchoredPosition;
        vec.y -= 50;
        content.anchoredPosition = vec;
    }

    //初始化战斗UI
    public void init()
    {
        this.gameObject.SetActive(true);
        this.mainUI.SetActive(true);

        // Both indicators are hidden first so that only the one for the current arena type ends up
        // shown.
        this.levelObj.SetActive(false);
        this.energyObj.SetActive(false);

        // The bar is shared: in stage mode it shows checkpoint progress, otherwise energy.
        this.bar.fillAmount = 0;

        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            this.levelObj.SetActive(true);

            currentLevel.text = User.Mange.ArenaLevel + string.Empty;
            bestScore.text = User.Mange.StageMaxScore + string.Empty;

            // upDateProgress increments before drawing, so it starts one below CurrentTier; tier 2
            // with ToPoint 10 gives 2/10 = 0.2, a fresh level 0.
            barValue = ArenaManage.Manage.CurrentTier - 1;
            upDateProgress(null);
        }
        else
        {
            this.energyObj.SetActive(true);

            bestScore.text = User.Mange.EndlessScore + string.Empty;
        }

        showMask(false);
    }

    private void upDateScore(object obj)
    {
        currentScore.text = obj.ToString();
    }

    private void upDateProgress(object obj)
    {
        if (ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            barValue++;
            // Progress is checkpoints over ToPoint, clamped to 0..1; e.g. 7 of 10 gives 0.7, and
            // 12 of 10 stays at 1.
            bar.fillAmount = Mathf.Clamp01(barValue / (ArenaManage.Manage.ToPoint*1f));

            // Guidance closes on its own once the count passes 3, and only while it is showing.
            if (guidance.activeSelf && barValue > 3) {
                guidance.SetActive(false);
            }
        }
    }

    private void upDateEnergy(object obj)
    {
        float value = (float) obj;
        bar.fillAmount = value;
    }

    //显示复活UI
    public void doRiseAgain()
    {
        // The window gets whatever the bar holds, so progress in stage mode and energy otherwise.
        WindowManage.Manage.createWindow<RiseAgainUI>(WindowID.RiseAgainUI, (RiseAgainUI riseAgainUI) =>
        {
            //传入跑酷进度
            riseAgainUI.show(bar.fillAmount);
        });
    }

    //显示遮罩
    public void showMask(bool isShow)
    {
        if (isShow)
        {
            // Black at alpha 110/255 (about 43%) dims the arena; the else branch makes the mask
            // fully transparent.
            mask.color = new Color(0, 0, 0, 110 / 255f);
        }
        else
        {
            mask.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    //显示新手引导
    public void showGuidance()
    {
        guidance.SetActive(true);
    }

    //隐藏新手引导
    public void hideGuidance()
    {
        guidance.SetActive(false);
    }

    //隐藏战斗主UI
    public void hideMain()
    {
        mainUI.SetActive(false);
    }

    //显示战斗主UI
    public void showMain()
    {
        mainUI.SetActive(true);
    }
}
