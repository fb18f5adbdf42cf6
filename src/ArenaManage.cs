using UnityEngine;

/// <summary>
/// 竞技场管理器
/// </summary>
public class ArenaManage : BaseManage<ArenaManage>
{
    private Transform _allBuilding;
    /// <summary>
    /// 所有楼层的父物体，与旋转管理器旋转的是同一个
    /// </summary>
    public Transform AllBuilding
    {
        get
        {
            if (_allBuilding == null)
            {
                _allBuilding = GameObject.Find("AllBuilding").transform;
            }
            return _allBuilding;
        }
    }

    public ArenaType CurrentArenaType { get; private set; }
    public int CurrentTier { get; private set; }
    public int ToPoint { get; private set; }
    public int fraction { get; private set; }
    public float getContinuePoint { get { return 0; } }

    public void setArenaType(ArenaType type) { CurrentArenaType = type; }
    public void setArenaLeve(int level) { }
    public void reset() { }
    public void onContinue() { }
    public void clearingSurvive() { }
}
