/*
 * Shows a finished task's diamond reward; showTaskAward keeps the amount, and the Get button
 * credits it through GemManage, hides the window and returns to the previous layer.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战奖励界面：领取后返回结算界面
/// </summary>
public class TaskAwardUI : GameWindow
{
    [SerializeField, Tooltip("任务描述")]
    private Localize taskDescribe;

    [SerializeField, Tooltip("任务进度")]
    private Text taskValue;

    [SerializeField, Tooltip("奖励钻石")]
    private Text awardText;

    private int awardNum;

    public void showTaskAward(int param, int awardNum, string task)
    {
        this.awardNum = awardNum;
        taskDescribe.SetTerm(task);
        // Both placeholders print param, so the progress always reads as full; for example, 5
        // gives 5/5.
        taskValue.text = string.Format("{0:D}/{0:D}", param);
        awardText.text = "+" + awardNum;
        gameObject.SetActive(true);
    }

    public void btnCallBack_Get()
    {
        SoundManager.Manage.playEffectById(1001);
        GemManage.Instance.onGemChange(awardNum, (Vector2)awardText.transform.localPosition);
        gameObject.SetActive(false);
        WindowManage.Manage.onReturnToThePreviousLayer();
    }
}
