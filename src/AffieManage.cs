using UnityEngine;

/// <summary>
/// 积分公告管理器
/// </summary>
public class AffieManage : MonoBehaviour
{
    public void showAffie(int score, int count) { }
}
