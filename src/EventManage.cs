/*
 * Routes events by EventKey to multicast handlers that take one object payload. The dictionary is
 * built in Awake, which Unity runs during AddComponent, so listeners can register as soon as
 * Manage returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManage : BaseManage<EventManage>
{
    private Dictionary<EventKey, Action<object>> eventDictionary;

    public void Awake()
    {
        eventDictionary = new Dictionary<EventKey, Action<object>>();
    }

    /// <summary>
    /// 添加事件监听
    /// </summary>
    /// <param name="key"></param>
    /// <param name="action"></param>
    public void AddEventListener(EventKey key, Action<object> action)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // Adding the same delegate twice makes it run twice on each InvokeEvent.
            eventDictionary[key] += action;
        }
        else
        {
            eventDictionary.Add(key, action);
        }
    }

    /// <summary>
    /// 清楚事件监听
    /// </summary>
    /// <param name="key"></param>
    public void clearEventListener(EventKey key)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key] = null;
            eventDictionary.Remove(key);
        }
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public void InvokeEvent(EventKey key, object obj)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // A key with no listeners is skipped silently; handlers run in the order they were
            // added.
            eventDictionary[key](obj);
        }
    }
}
