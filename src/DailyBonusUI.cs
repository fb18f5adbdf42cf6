/*
 * Runs the daily login reward panel. init attaches a DailyBonusItem to each entry in itemArray,
 * binding entry i to LoginPackData id i+1 with getGift as its callback. It also listens for
 * remaining-time updates. canGetGift marks today as claimable, and show refreshes every slot. A
 * claim raises UpDateDailyBonus with the day id, plays the gem animation, and closes the panel
 * when that animation ends.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusUI : GameWindow
{
    [SerializeField, Tooltip("物品集合")]
	private GameObject[] itemArray;

    private DailyBonusItem[] bonuArray;

    [SerializeField, Tooltip("标题")]
    private Text remainingTime;

    [SerializeField, Tooltip("返回")]
    private GameObject backGo;

    private bool isCanGetGift;

    public override void init()
	{
        bonuArray = new DailyBonusItem[itemArray.Length];
        for (int i = 0; i < itemArray.Length; i++)
		{
			LoginPackData data = DataManage.Manage.getTable<LoginPackData>().getData(i + 1);
            DailyBonusItem dailyBonusItem = itemArray[i].AddComponent<DailyBonusItem>();
            dailyBonusItem.init(data, getGift);
            bonuArray[i] = dailyBonusItem;
		}
        EventManage.Manage.AddEventListener(EventKey.UpDateDailyBonusTime,upDataTime);
	}

	public void show(bool isShowBack)
    {
        changeGiftState();
        backGo.SetActive(isShowBack);
        gameObject.SetActive(true);
    }

    private void upDataTime(object obj)
    {
        // The event payload is a count of seconds, shown as hh:mm:ss.
        int seconds = (int)obj;
        TimeSpan ts = new TimeSpan(0, 0, seconds);
        remainingTime.text = ts.ToString();
    }

    public void canGetGift()
    {
        // Claimable means nothing is left to wait for, so the timer reads 00:00:00.
        upDataTime(0);
        isCanGetGift = true;
    }

    private void changeGiftState()
    {
        for (int i = 0; i < bonuArray.Length; i++)
        {
            bonuArray[i].updateState(isCanGetGift);
        }
    }

    private void getGift(LoginPackData data,Vector2 vec)
    {
        GA_Ctrl.click_Signin(true);
        // The flag is cleared before the refresh so the current day no longer shows as claimable.
        isCanGetGift = false;
        EventManage.Manage.InvokeEvent(EventKey.UpDateDailyBonus, data.id);
        changeGiftState();
        // The gems start slightly below the tapped slot.
        vec.y -= 5;
        GemManage.Instance.onGemChange(data.AwardNum, vec);
        GemManage.Instance.addPlayEndEvent(() =>
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        });
    }

    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById(1001);
        WindowManage.Manage.onReturnToThePreviousLayer();
        gameObject.SetActive(false);
    }
}
