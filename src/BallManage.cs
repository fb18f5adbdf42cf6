using UnityEngine;

/// <summary>
/// 小球管理器
/// </summary>
public class BallManage : MonoBehaviour
{
    public void init() { }
    public void onHall() { }
    public void reset() { }
    public void doFreeFall() { }
}
