/*
 * Shows the hall and keeps the daily-bonus button and its countdown current. Calling
 * UpDateDailyBonus with 0 only refreshes them. A positive id from the UpDateDailyBonus event
 * advances the bonus and sets the next wait, and ids above 7 are ignored. When the countdown ends,
 * the coroutine opens the bonus window and hides the hall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HallUIManage : MonoBehaviour
{
    [SerializeField, Tooltip("大厅界面")]
    private HallUI hallUI;

    [SerializeField, Tooltip("签到按钮")]
    private GameObject signGo;

    private void Start ()
    {
        EventManage.Manage.AddEventListener(EventKey.UpDateDailyBonus, UpDateDailyBonus);
    }

    public void init()
    {
        gameObject.SetActive(true);
        hallUI.init();
        UpDateDailyBonus(0);
    }

    public void resetHall()
    {
        hallUI.returnCallBack();
    }

    private void UpDateDailyBonus(object obj)
    {
        int bonusId = (int)obj;

        if(bonusId > 7)
        {
            return;
        }

        // Example: claiming bonus 3 advances DailyBonusId and starts the wait of pack 4; pack ids
        // are clamped to 1–7.
        if (bonusId > 0)
        {
            User.Mange.DailyBonusId++;
            int index = bonusId + 1;
            index = Mathf.Clamp(index, 1, 7);
            LoginPackData packData = DataManage.Manage.getTable<LoginPackData>().getData(index);
            User.Mange.setDailyBonusTime(packData.waitTime);
        }

        signGo.SetActive(User.Mange.DailyBonusId <= 7);

        //可以领取下一包奖励
        if (User.Mange.DailyBonusId <= 7)
        {
            // The coroutine is started by name so that this stop call can end a running countdown
            // before a new one begins.
            StopCoroutine("upDateDailyBonusTime");
            StartCoroutine("upDateDailyBonusTime");
        }
    }

    private IEnumerator upDateDailyBonusTime()
    {
        // Counts down the seconds left until the stored bonus time, broadcasting each value once a
        // second; a time already past skips the wait. Bonus 1 opens without any wait.
        if (!User.Mange.DailyBonusId.Equals(1))
        {
            DateTime pauseT = Convert.ToDateTime(User.Mange.DailyBonusTime);
            DateTime resumeT = DateTime.Now;

            TimeSpan ts1 = new TimeSpan(pauseT.Ticks);
            TimeSpan ts2 = new TimeSpan(resumeT.Ticks);
            TimeSpan tsSub = ts1.Subtract(ts2).Duration();
            int seconds = (int)tsSub.TotalSeconds;
            while (seconds > 0 && resumeT < pauseT)
            {
                EventManage.Manage.InvokeEvent(EventKey.UpDateDailyBonusTime, seconds);
                yield return new WaitForSeconds(1f);
                seconds--;
            }
        }

        WindowManage.Manage.addPreviousLayer(delegate ()
        {
            hallUI.returnCallBack();
        });

        WindowManage.Manage.createWindow<DailyBonusUI>(WindowID.DailyBonusUI, delegate (DailyBonusUI dailyBonusUI)
        {
            dailyBonusUI.canGetGift();
            dailyBonusUI.show(false);
        });
        hallUI.gameObject.SetActive(false);
    }
}
