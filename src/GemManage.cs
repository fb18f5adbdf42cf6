/*
 * Shows the player's gem total on the main canvas and animates changes to it. The singleton is
 * created on first access from a Resources prefab parented under MainCanvas, and init caches the
 * gem icon and label and refreshes the text. A gain given a screen position flies six coins from
 * there to the icon, through the nested GemEffect and EffectItem classes. When the first coin
 * lands, a coroutine counts the label up to the new total, which User.Mange already stores.
 * Callbacks queued with addPlayEndEvent run once, after a count finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GemManage : MonoBehaviour
{
    private static GemManage _instance = null;
    public static GemManage Instance
    {
        get
        {
            // Creating the instance needs an active object named MainCanvas, and init runs before
            // the instance is returned.
            if (_instance == null)
            {
                GameObject obj = Resources.Load<GameObject>("Gold/GemManage");
                obj = Instantiate(obj);
                Transform canvas = GameObject.Find("MainCanvas").transform;
                obj.transform.SetParent(canvas, false);
                _instance = obj.GetComponent<GemManage>();
                _instance.init();
            }
            return _instance;
        }
    }

    private GemEffect _gemEffect;
    /// <summary>
    /// Built on first use. The coins' target is taken from the icon's local position at that
    /// moment, so init must already have set gem.
    /// </summary>
    private GemEffect gemEffect
    {
        get
        {
            if (_gemEffect == null)
            {
                GameObject gemEffect = transform.Find("Effect").gameObject;
                Vector2 targetPos = new Vector2(gem.transform.localPosition.x, gem.transform.localPosition.y);
                _gemEffect = new GemEffect(gemEffect, targetPos);
            }
            return _gemEffect;
        }
    }

    private GameObject gem;
    private Text gemText;

    public int PlayerGem
    {
        get { return User.Mange.Gem; }
    }

    public void init()
    {
        // The lookup and the full-screen move of the icon to y = -55 run once; every call
        // refreshes the label from the stored total.
        if (gem == null)
        {
            gem = transform.Find("Gem").gameObject;
            if (FullScreenAdaptation.Manage.isFullScreen)
            {
                RectTransform rectTm = gem.GetComponent<RectTransform>();
                Vector2 vector2 = rectTm.anchoredPosition;
                vector2.y = -55f;
                rectTm.anchoredPosition = vector2;
            }
            gemText = transform.Find("Gem/Text").GetComponent<Text>();
        }
        gemText.text = PlayerGem + string.Empty;
    }

    /// <summary>
    /// All subscribers are cleared after they run once at the end of a count.
    /// </summary>
    private event Action onPlayEndEvent;
    public void addPlayEndEvent(Action playEndCallBack)
    {
        onPlayEndEvent += playEndCallBack;
    }

    /// <summary>
    /// Stores the new total and sets the label straight away, without coins or counting; GameManage
    /// uses this to pay out a run's gems.
    /// </summary>
    public void onGemChange(int changeValue)
    {
        int startGemNum = PlayerGem;
        int targetGemNum = startGemNum + changeValue;
        User.Mange.changeGem(targetGemNum);
        gemText.text = targetGemNum + string.Empty;
    }

    /// <summary>
    /// The stored value changes immediately, and only the displayed number animates.
    /// StopAllCoroutines cancels any count still running, and a count still waiting for its first
    /// coin is dropped, so two counts never write the text.
    /// </summary>
    public void onGemChange(int changeValue, Vector2 startPos)
    {
        int startNum = PlayerGem;
        int targetNum = startNum + changeValue;
        User.Mange.changeGem(targetNum);
        StopAllCoroutines();
        gemEffect.clearMoveCallBack();

        // A gain first flies the coins and starts counting when the first coin lands; a loss
        // counts down at once.
        if (changeValue > 0)
        {
            SoundManager.Manage.playEffectById(1004);
            playGetGemEffect(startPos, delegate () 
            {
                StartCoroutine(doGradualChange(startNum, changeValue, targetNum));
            });
        }
        else
        {
            StartCoroutine(doGradualChange(startNum, changeValue, targetNum));
        }
    }

    /// <summary>
    /// The label moves by changeValue per second of game time, so any count takes about one second.
    /// Example: from 100 with +30 it advances 30 × deltaTime each frame and stops once it reaches
    /// 130.
    /// </summary>
    private IEnumerator doGradualChange(float startNum,int changeValue,int targetNum)
    {
        SoundManager.Manage.playEffectById(1003);
        // Sign of the change, +1 or -1, which selects the bound that ends the loop.
        int ascending = changeValue / Mathf.Abs(changeValue);
        while (true)
        {
            startNum += Time.deltaTime * changeValue;
            yield return new WaitForEndOfFrame();
            gemText.text = (int)startNum + string.Empty;
            if (ascending > 0)
            {
                if(startNum >= targetNum)
                {
                    break;
                }
            }
            else
            {
                if (startNum <= targetNum)
                {
                    break;
                }
            }
        }
        // The exact total is written last, since the float count usually overshoots the target.
        gemText.text = targetNum + string.Empty;
        if (onPlayEndEvent != null)
        {
            onPlayEndEvent();
            onPlayEndEvent = null;
        }
    }

    private void playGetGemEffect(Vector2 startPos, Action actionCallBack)
    {
        gemEffect.show(startPos, actionCallBack);
    }

    public void setGemActive(bool isShow)
    {
        gem.SetActive(isShow);
    }

    /// <summary>
    /// Owns six coin images and counts their arrivals for each show call.
    /// </summary>
    private class GemEffect
    {
        private GameObject effectObj;
        private RectTransform gemParent;

        private int moveCallBackCount;
        private Action onMoveCallBack;

        private EffectItem[] goldAry;

        /// <summary>
        /// The first child of the first child holds a template coin, which becomes coin 0, and five
        /// copies are made beside it. Each coin gets its index, the target and the shared arrival
        /// callback.
        /// </summary>
        public GemEffect(GameObject effectObj, Vector2 targetPos)
        {
            this.effectObj = effectObj;
            gemParent = effectObj.transform.GetChild(0).GetComponent<RectTransform>();
            GameObject template = gemParent.GetChild(0).gameObject;
            template.AddComponent<EffectItem>();
            goldAry = new EffectItem[6];

            for (int i = 0; i < goldAry.Length; i++)
            {
                GameObject go = null;

                if (i == 0)
                {
                    go = template;
                }
                else
                {
                    go = GameObject.Instantiate(template);
                    go.transform.SetParent(gemParent, false);
                }

                EffectItem item = go.GetComponent<EffectItem>();
                item.init(i, targetPos, onMoveEndCallBack);
                goldAry[i] = item;
            }
        }

        public void show(Vector2 startPos, Action onMoveCallBack)
        {
            // The arrival counter resets to six on each call, and every coin restarts from
            // startPos before the effect is shown.
            moveCallBackCount = goldAry.Length;
            this.onMoveCallBack = onMoveCallBack;
            foreach (EffectItem item in goldAry)
            {
                item.doMove(startPos);
            }
            effectObj.SetActive(true);
        }

        public void clearMoveCallBack()
        {
            onMoveCallBack = null;
        }

        /// <summary>
        /// The caller's callback fires at the first arrival and is then cleared; the effect object
        /// is hidden once all six have arrived.
        /// </summary>
        private void onMoveEndCallBack()
        {
            moveCallBackCount--;

            if (onMoveCallBack != null)
            {
                onMoveCallBack();
                onMoveCallBack = null;
            }

            if (moveCallBackCount == 0)
            {
                effectObj.SetActive(false);
            }
        }

        /// <summary>
        /// Moves one coin in two legs: out to its point on a circle around the start, then from a
        /// jittered spot near that point to the target, shrinking as it goes.
        /// </summary>
        private class EffectItem : MonoBehaviour
        {
            /// <summary>
            /// Radius of the circle the coins spread to in the first leg.
            /// </summary>
            private float r = 100f;
            private enum MoveState
            {
                Idle = 1,
                FirstMove = 2,
                SecondMove = 3,
            }

            private RectTransform _rectTm;
            private RectTransform rectTm
            {
                get
                {
                    if (_rectTm == null)
                    {
                        _rectTm = transform as RectTransform;
                    }
                    return _rectTm;
                }
            }

            private Vector2 targetPos;
            private float distance;
            private Vector2 inCirclePos;
            private Vector2 initPos;
            private Vector2 terminationPoint;
            private float moveTime;

            private Action onMoveEndCallBack;

            private float secondMoveTime;

            private float timer;

            private MoveState _moveState;
            private MoveState moveState
            {
                get
                {
                    return _moveState;
                }
                set
                {
                    switch (value)
                    {
                        case MoveState.Idle:
                            if (onMoveEndCallBack != null)
                            {
                                onMoveEndCallBack();
                            }
                            break;
                        case MoveState.FirstMove:
                            // First leg: out to this coin's circle point at full size.
                            initPos = rectTm.anchoredPosition + inCirclePos;
                            setMoveData(rectTm.anchoredPosition, initPos, 2f);
                            rectTm.localScale = Vector3.one;
                            break;
                        case MoveState.SecondMove:
                            // The second leg starts from the circle point shifted by an integer
                            // offset from -40 to 39 on each axis, and setMoveData snaps the coin
                            // there.
                            targetPos = initPos + new Vector2(UnityEngine.Random.Range(-40, 40), UnityEngine.Random.Range(-40, 40));
                            setMoveData(targetPos, terminationPoint, secondMoveTime);
                            break;
                    }
                    _moveState = value;
                }
            }

            public void init(int index, Vector2 endPos, Action onMoveEndCallBack)
            {
                // Coins are spaced 60 degrees apart starting at -30, so index 1 sits at 30
                // degrees, about (86.6, 50) from the start. The second-leg factor grows with the
                // index, from 2.0 to 2.5.
                int angles = index * 60 - 30;
                secondMoveTime = index * 0.1f + 2f;
                inCirclePos.x = r * Mathf.Cos(angles * Mathf.PI / 180);
                inCirclePos.y = r * Mathf.Sin(angles * Mathf.PI / 180);
                terminationPoint = endPos;
                this.onMoveEndCallBack = onMoveEndCallBack;
            }

            public void doMove(Vector2 startPoint)
            {
                // Real-time deadline of 1.5 seconds, after which Update ends the move wherever the
                // coin is, so a stuck coin still reports its arrival.
                timer = Time.realtimeSinceStartup + 1.5f;
                rectTm.anchoredPosition = startPoint;
                moveState = MoveState.FirstMove;
            }

            /// <summary>
            /// Speed is distance × playSpeed per second, so every leg lasts 1 / playSpeed seconds
            /// whatever its length. That is 0.5 seconds for the first leg and 0.5 down to 0.4
            /// seconds for the second.
            /// </summary>
            private void setMoveData(Vector2 startPos,Vector2 endPos,float playSpeed)
            {
                rectTm.anchoredPosition = startPos;
                targetPos = endPos;
                distance = Vector2.Distance(startPos, endPos);
                moveTime = distance * playSpeed;
            }

            void Update()
            {
                if (!moveState.Equals(MoveState.Idle))
                {
                    // Exact equality works because MoveTowards places the coin exactly on the
                    // target on its last step.
                    if (rectTm.anchoredPosition.Equals(targetPos))
                    {
                        if (moveState.Equals(MoveState.FirstMove))
                        {
                            moveState = MoveState.SecondMove;
                        }
                        else
                        {
                            moveState = MoveState.Idle;
                        }
                    }
                    else
                    {
                        rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, moveTime * Time.deltaTime);
                        if (moveState.Equals(MoveState.SecondMove))
                        {
                            // Scale follows the remaining fraction of the second leg, from 1 down
                            // to a floor of 0.8.
                            float scale = Vector2.Distance(rectTm.anchoredPosition, targetPos) / distance;
                            scale = Mathf.Max(0.8f, scale);
                            rectTm.localScale = Vector3.one * scale;
                        }
                    }

                    if(!moveState.Equals(MoveState.Idle) && timer < Time.realtimeSinceStartup)
                    {
                        moveState = MoveState.Idle;
                    }
                }
            }
        }
    }
}
