/*
 * Schedules local reminders through the native bridge whenever the app loses focus or this object
 * is destroyed: three copies of one localized message, one, two and seven days ahead. The _added
 * flag limits this to one batch until focus returns; CleanNotification then only resets the flag
 * and cancels nothing native.
 */
using System;
using UnityEngine;
using I2.Loc;

public class NotificationTools : MonoBehaviour
{
	private static NotificationTools _tools;

	private bool _added;

    public readonly object _syncObject = new object();

    public static NotificationTools Tools
    {
        get
        {
            if (_tools == null)
            {
                GameObject go = new GameObject();
                go.name = "NotificationTools";
                _tools = go.AddComponent<NotificationTools>();
                DontDestroyOnLoad(go);
            }
            
            return _tools;
        }
    }

    // 初始化
    public void Init()
    {
        CleanNotification();
    }

    // 是否激活：离开时设置通知，回来时清除标记
    public void OnApplicationFocus(bool focus)
    {
        // Losing focus schedules the batch; regaining focus only re-arms the flag.
        if (!focus) {
            addGameNotification();
        } else {
            CleanNotification();
        }
    }

    // 销毁
    public void OnDestroy()
    {
        addGameNotification();
    }

    // 添加多个游戏通知
    private void addGameNotification()
    {
        // The lock and the flag together keep a focus loss followed by OnDestroy from scheduling a
        // second batch.
        lock (_syncObject)
        {
            if (!_added)
            {
                string msg = ScriptLocalization.Get("push");
				NotificationMessage(msg, DateTime.Now.AddHours (24), false);
				NotificationMessage(msg, DateTime.Now.AddHours (48), false);
				NotificationMessage(msg, DateTime.Now.AddHours (168), false);
                _added = true;
            }
        }
    }

    /// <summary>
    /// 设置某个时间显示推送小心
    /// </summary>
    /// <param name="message"></param>
    /// <param name="hour"></param>
    public void NotificationMessage(string message, int hour, bool isRepeatDay)
    {
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        // Today's date at the given hour, with minutes and seconds zero; an hour outside 0–23
        // throws ArgumentOutOfRangeException, and an hour already past is sent unchanged.
        DateTime newDate = new DateTime(year, month, day, hour, 0, 0);
        NotificationMessage(message, newDate, isRepeatDay);
    }

    /// <summary>
    /// 设置某个时间显示推送小心
    /// </summary>
    /// <param name="message">内容</param>
    /// <param name="newDate">时间点</param>
    public void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
    {
        // The time is sent as text in 24-hour yyyy-MM-dd HH:mm:ss form, with the repeat flag as a
        // separate argument.
        UnityCallAndroid.CallStaticFunction(NativeConnect.AndroidConnectClassName, "addNotification", message, newDate.ToString("yyyy-MM-dd HH:mm:ss"), isRepeatDay);
    }

    // 清理通知
    private void CleanNotification()
    {
        _added = false;
    }
}
