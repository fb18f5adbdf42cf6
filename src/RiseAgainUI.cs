using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复活界面：显示本局进度，继续则复活，放弃则结算
/// </summary>
public class RiseAgainUI : GameWindow
{
    [SerializeField, Tooltip("进度条")]
    private Image bar;

    [SerializeField, Tooltip("进度值")]
    private Text progressText;

    public void show(float progress)
    {
        bar.fillAmount = progress;
        progressText.text = Mathf.RoundToInt(progress * 100) + "%";
        gameObject.SetActive(true);
    }

    public void btnCallBack_Continue()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        EventManage.Manage.InvokeEvent(EventKey.GameContinue, null);
    }

    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        EventManage.Manage.InvokeEvent(EventKey.GameClearing, null);
    }
}
