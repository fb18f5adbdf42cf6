/*
 * Caches one instance of each UI window by WindowID, creating it on first request from a prefab
 * under Resources/GameWindow and parenting it under MainCanvas/Window. It also keeps a stack of
 * back actions, which onReturnToThePreviousLayer pops one at a time, and reports whether a shop
 * group has an affordable unowned item, using shop tables flattened once into arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowManage
{
    /// <summary>
    /// 上一层的回调
    /// </summary>
    private Stack<Action> previousLayerStack;
    /// <summary>
    /// 字典组
    /// </summary>
    private Dictionary<WindowID, GameWindow> windowDic;

	private WindowManage()
	{
		windowDic = new Dictionary<WindowID, GameWindow>();
        previousLayerStack = new Stack<Action>();
	}

    /// <summary>
    /// 添加返回上一层的回调事件
    /// </summary>
    /// <param name="actionCallBack"></param>
    public void addPreviousLayer(Action actionCallBack)
    {
        previousLayerStack.Push(actionCallBack);
    }
    /// <summary>
    /// 返回上一层
    /// </summary>
    public void onReturnToThePreviousLayer()
    {
        // An empty stack makes the call do nothing; the last action pushed runs first.
        if (previousLayerStack.Count > 0)
        {
            Action action = previousLayerStack.Pop();
            action();
        }
    }
    /// <summary>
    /// 清空上一层的回调
    /// </summary>
    public void clearPreviousLayer()
    {
        previousLayerStack.Clear();
    }



    #region responders

    private Transform _wparent = null;
    private Transform wParent
    {
        get
        {
            if (_wparent == null)
            {
                // Found by path once and cached; Unity's null check on a destroyed transform makes
                // it look again.
                _wparent = GameObject.Find("MainCanvas/Window").transform;
            }
            return _wparent;
        }
    }
    private static WindowManage _manage;

    public static WindowManage Manage
    {
        get
        {
            if (_manage == null)
            {
                _manage = new WindowManage();
            }

            return _manage;
        }
    }

    /// <summary>
    /// 方法名称：创建窗口
    /// 参          数：窗口标识，创建返回的回调
    /// 返   回  值：T 是窗口类型
    /// 传   输  值：WindowID gwid, Action<T> callBack
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="gwid"></param>
    /// <param name="callBack"></param>
    public void createWindow<T>(WindowID gwid, Action<T> callBack) where T : GameWindow
    {
        if (windowDic.ContainsKey(gwid))
        {
            // An existing window is returned as is, even if inactive; the as-cast gives null if it
            // isn't a T.
            callBack(windowDic[gwid] as T);
        }
        else
        {
            windowDic.Add(gwid, null);
            string path = "GameWindow/" + gwid;
            GameObject go = Resources.Load<GameObject>(path);
            go = GameObject.Instantiate(go);
            // Instantiated inactive and left inactive, so the caller decides when to show it; init
            // runs before parenting and before the callback.
            go.SetActive(false);
            GameWindow window = go.GetComponent<T>();
            window.init();
            windowDic[gwid] = window;
            // worldPositionStays false keeps the prefab's local layout under the new parent.
            windowDic[gwid].transform.SetParent(wParent, false);
            callBack(windowDic[gwid] as T);
        }
        // Runs for both new and cached windows, moving the window to the last sibling so it draws
        // above the others.
        windowDic[gwid].transform.SetSiblingIndex(wParent.childCount);

    }

    /// <summary>
    /// 关闭所有窗口
    /// </summary>
    public void resetWindow()
    {
        // Hides every cached window and drops all back actions; the windows stay in the cache.
        foreach (GameWindow window in windowDic.Values)
        {
            window.gameObject.SetActive(false);
        }

        clearPreviousLayer();
    }

    /// <summary>
    /// 用户是否显示小红点
    /// </summary>
    public bool isShowPlaint
    {
        get
        {
            // Reading ShopSortAry first also fills sortPrice, which the check below uses.
            for (int i = 0; i < ShopSortAry.Length; i++)
            {
                for (int j = 0; j < ShopSortAry[i].Length; j++)
                {
                    bool isContains = false;
                    int ShopId = ShopSortAry[i][j];
                    for (int k = 0; k < User.Mange.UserSkinArray.Length; k++)
                    {
                        if (User.Mange.UserSkinArray[k].Equals(ShopId))
                        {
                            isContains = true;
                            break;
                        }
                    }

                    if (!isContains)
                    {
                        // The first unowned item found decides the result, without checking later
                        // groups: e.g. a group priced 500 with an unowned item gives true at 500
                        // gems and false at 499.
                        return GemManage.Instance.PlayerGem >= sortPrice[i];
                    }
                }
            }

            return false;
        }
    }

    private int[][] _ShopSortAry = null;

    // 每组价格
    private int[] sortPrice;
    /// <summary>
    /// 当前商店各组数据
    /// </summary>
    private int[][] ShopSortAry
    {
        get
        {
            if (_ShopSortAry == null)
            {
                // Built once from ShopSortData rows 1..Count, with row i stored at index i-1; each
                // row's ItemAry ids are mapped through ShopData to resource ids, which
                // isShowPlaint compares against owned skin ids.
                _ShopSortAry = new int[DataManage.Manage.getTable<ShopSortData>().table.Count][];
                sortPrice = new int[_ShopSortAry.Length];
                for (int i = 1; i <= DataManage.Manage.getTable<ShopSortData>().table.Count; i++)
                {
                    sortPrice[i - 1] = DataManage.Manage.getTable<ShopSortData>().getData(i).randomprice;

                    int[] itemAry = DataManage.Manage.getTable<ShopSortData>().getData(i).ItemAry;

                    int[] temp = new int[itemAry.Length];
                    for (int j = 1; j <= itemAry.Length; j++)
                    {
                        temp[j - 1] = DataManage.Manage.getTable<ShopData>().getData(itemAry[j - 1]).resource;
                    }

                    _ShopSortAry[i - 1] = temp;
                }
            }

            return _ShopSortAry;
        }
    }

    #endregion responders

}
