using System;
using System.Collections;
using UnityEngine;

public class GameWindow : MonoBehaviour
{
    /// <summary>
    /// 摧毁窗口
    /// </summary>
    public void destroy()
    {
        if (gameObject != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void colse()
    {
        // Only deactivates the window, so WindowManage keeps the instance and hands it back on the
        // next createWindow.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 窗口初始化
    /// </summary>
    public virtual void init()
    {

    }

    /// <summary>
    /// 倒放动画，结束后回调
    /// </summary>
    /// <param name="anim"></param>
    /// <param name="animationStr"></param>
    /// <param name="actionCallBack"></param>
    /// <param name="speed"></param>
    protected void playFinishAnimation(Animation anim, string animationStr, Action actionCallBack, float speed = -1)
    {
        // Starting at normalizedTime 1 with a negative speed plays the clip backwards. The default
        // -1 rewinds it at normal rate.
        anim.Stop();
        anim[animationStr].normalizedTime = 1;
        anim[animationStr].speed = speed;
        anim.Play(animationStr);
        StartCoroutine(waitingEndCallBack(anim, animationStr, actionCallBack));
    }

    /// <summary>
    /// 等待动画结束，复位后回调
    /// </summary>
    /// <param name="anim"></param>
    /// <param name="animationStr"></param>
    /// <param name="actionCallBack"></param>
    /// <returns></returns>
    private IEnumerator waitingEndCallBack(Animation anim, string animationStr, Action actionCallBack)
    {
        // Waits until no clip on anim is playing. It then restores forward playback from the start
        // before the callback runs.
        while (anim.isPlaying)
        {
            yield return null;
        }
        anim[animationStr].normalizedTime = 0;
        anim[animationStr].speed = 1;
        if (actionCallBack != null)
        {
            actionCallBack();
        }

    }
}
