/*
 * Spins a target transform about the world Y axis in response to pointer drags. OnDrag sets the
 * direction from horizontal mouse movement, and FixedUpdate applies it, scaled by a speed that
 * equals the user's Operate setting during a drag and decays to zero afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateManage : MonoBehaviour, IDragHandler
{
    #region 旋转
    /// <summary>
    /// 是否可以旋转
    /// </summary>
    private bool isCanRotate = false;
    [SerializeField,Tooltip("被旋转物体")]
    private Transform allBuilding;

    private bool onDrag = false;        // 记录当前是否是长按中
    private float zSpeed;            // 旋转
    private float X;
    private float mXY;     // 转速
    private float speed
    {
        get
        {
            return User.Mange.Operate;
        }
    }
    // 设置是否可以旋转
    public void setRotateState(bool isRotate)
    {
        isCanRotate = isRotate;
        X = 0;
        
    }

    // 当进入拖拽
    public void OnDrag(PointerEventData eventData)
    {
        onDrag = true;

        // The negated horizontal mouse delta, clamped to -5..5, sets both the direction and the
        // size of each step's turn.
        X = -Input.GetAxis("Mouse X");
        X = Mathf.Clamp(X, -5, 5);

        mXY = Mathf.Sqrt(X * X);
        if (mXY == 0)
        {
            mXY = 1;
        }
    }

    private float RiSpeed()// 旋转
    {
        if (onDrag)
        {
            zSpeed = speed;
        }
        else
        {
            if (zSpeed > 0)
            {
                // Decays by seven times Operate per second: with Operate 5, a full speed of 5
                // reaches zero in about 1/7 s.
                zSpeed -= speed * Time.deltaTime * 7;
                zSpeed = Mathf.Max(zSpeed, 0);
            }
            else
            {
                zSpeed = 0;
            }
        }
        return zSpeed;
    }
    void FixedUpdate()
    {
        if (isCanRotate)
        {
            allBuilding.Rotate((new Vector3(0, X, 0) * RiSpeed()), Space.World);
            if (Input.GetMouseButtonDown(0))
            {
            }
            else
            {
                // onDrag drops on every fixed step without a fresh mouse-down, so the speed decays
                // until OnDrag sets it again.
                onDrag = false;
            }
        }
    }
    #endregion end
}
