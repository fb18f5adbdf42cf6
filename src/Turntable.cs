/*
 * Runs a prize wheel: showTurntable keeps the callback and shows the spin button again, and Spin
 * picks a prize index and starts doSpin, which turns the wheel onto that slice and then credits
 * the prize's diamonds. Close stops any spin and passes the callback true unless isNoAds is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 幸运转盘：转一次随机获得一个奖品（钻石），关闭时告知是否接着播放插屏广告
/// </summary>
public class Turntable : GameWindow
{
    [SerializeField, Tooltip("转盘")]
    private Transform wheel;

    [SerializeField, Tooltip("奖品钻石数")]
    private int[] awardAry;

    [SerializeField, Tooltip("奖品文本")]
    private Text[] awardTextAry;

    [SerializeField, Tooltip("结果文本")]
    private Text resultText;

    [SerializeField, Tooltip("转动按钮")]
    private GameObject spinGo;

    private Action<bool> callBack;

    public override void init()
    {
        for (int i = 0; i < awardAry.Length; i++)
        {
            awardTextAry[i].text = awardAry[i] + string.Empty;
        }
    }

    public void showTurntable(Action<bool> callBack)
    {
        this.callBack = callBack;
        resultText.text = string.Empty;
        spinGo.SetActive(true);
        gameObject.SetActive(true);
    }

    public void btnCallBack_Spin()
    {
        SoundManager.Manage.playEffectById(1001);
        spinGo.SetActive(false);
        StartCoroutine(doSpin(UnityEngine.Random.Range(0, awardAry.Length)));
    }

    /// <summary>
    /// 转三圈后停在奖品上，再发放钻石
    /// </summary>
    private IEnumerator doSpin(int index)
    {
        // Three full turns plus the prize's slice: with 8 prizes, index 2 gives 1080 + 2 × 45 =
        // 1170 degrees.
        float target = 360f * 3 + index * 360f / awardAry.Length;
        // Each frame adds target × deltaTime / 2, so any target takes about 2 seconds of scaled
        // time; at timeScale 0 the angle stops growing.
        for (float angle = 0; angle < target; angle += target * Time.deltaTime / 2f)
        {
            wheel.localEulerAngles = new Vector3(0, 0, angle);
            yield return null;
        }
        wheel.localEulerAngles = new Vector3(0, 0, target);
        resultText.text = "+" + awardAry[index];
        GemManage.Instance.onGemChange(awardAry[index], (Vector2)resultText.transform.localPosition);
    }

    /// <summary>
    /// 关闭，没有购买去广告时接着播放插屏
    /// </summary>
    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById(1001);
        // Closing mid-spin ends doSpin before the grant, so that spin gives no diamonds.
        StopAllCoroutines();
        gameObject.SetActive(false);
        callBack(!GameManage.Interface.isNoAds);
    }
}
