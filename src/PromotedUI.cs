using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级界面：显示刚通过的关卡，继续后发放奖励
/// </summary>
public class PromotedUI : GameWindow
{
    [SerializeField, Tooltip("通过的关卡")]
    private Text levelText;

    private int level;
    private Action<int> callBack;

    public void showPromoted(int level, Action<int> callBack)
    {
        this.level = level;
        this.callBack = callBack;
        levelText.text = level + string.Empty;
        gameObject.SetActive(true);
    }

    public void btnCallBack_Continue()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        callBack(level);
    }
}
