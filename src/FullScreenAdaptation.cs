/*
 * Holds a full-screen flag as a shared manager component on AllManage.
 */
using UnityEngine;

public class FullScreenAdaptation : BaseManage<FullScreenAdaptation>
{
    /// <summary>
    /// 是否是全面屏，初始化只调用一次
    /// </summary>
    [HideInInspector]
    public bool isFullScreen;

    private FullScreenAdaptation()
    {
    }
}
