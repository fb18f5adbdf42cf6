using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场管理器：按关卡数据生成楼层，统计通过的楼层
/// </summary>
public class ArenaManage : BaseManage<ArenaManage>
{
    /// <summary>
    /// 上下两层的间距
    /// </summary>
    public const float FloorStep = 3f;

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

    /// <summary>
    /// 本关已通过的楼层数
    /// </summary>
    public int CurrentTier { get; private set; }

    /// <summary>
    /// 本关需要通过的楼层数，来自关卡各检查点的 checkpoint 之和
    /// </summary>
    public int ToPoint { get; private set; }

    /// <summary>
    /// 每层得分
    /// </summary>
    public int fraction { get; private set; }

    private ArenaLayoutData arenaLayoutData;

    /// <summary>
    /// 尚未通过的楼层，从上到下
    /// </summary>
    private List<Building> buildingList = new List<Building>();

    /// <summary>
    /// 已通过的楼层，离开足够远后回收
    /// </summary>
    private List<Building> passedList = new List<Building>();

    private int createCount;
    private float nextY;
    private float lastAngle;

    private void Awake()
    {
        EventManage.Manage.AddEventListener(EventKey.CreateCheckPoint, createCheckPoint);
        EventManage.Manage.AddEventListener(EventKey.ThroughCheckPoint, onThroughCheckPoint);
    }

    /// <summary>
    /// 小球下方的楼层
    /// </summary>
    public Building CurrentBuilding
    {
        get { return buildingList.Count > 0 ? buildingList[0] : null; }
    }

    public void setArenaType(ArenaType type)
    {
        CurrentArenaType = type;
        setArenaLeve(User.Mange.ArenaLevel);
    }

    /// <summary>
    /// 闯关模式取等级对应的行（1 到 Count-1），无尽模式取最后一行
    /// </summary>
    public void setArenaLeve(int level)
    {
        DataTable<ArenaLayoutData> table = DataManage.Manage.getTable<ArenaLayoutData>();
        int id = CurrentArenaType.Equals(ArenaType.StageMode) ? Mathf.Clamp(level, 1, table.table.Count - 1) : table.table.Count;
        arenaLayoutData = table.getData(id);
        fraction = arenaLayoutData.fraction;
        ToPoint = 0;
        foreach (int checkPointId in arenaLayoutData.parameterArray)
        {
            ToPoint += DataManage.Manage.getTable<CheckPointData>().getData(checkPointId).checkpoint;
        }
    }

    /// <summary>
    /// 开始新的一局：回收旧楼层，生成第一层，安全平台位于小球下方
    /// </summary>
    public void reset()
    {
        recycleAll();
        CurrentTier = 0;
        createCount = 0;
        lastAngle = 0;
        TerraceMaterialManage.Manage.setMatericalColor(arenaLayoutData.obstacleColor, arenaLayoutData.obstacleHDR, arenaLayoutData.securityHDR, arenaLayoutData.obstacleColor);
        createCheckPoint(null);
        lastAngle = buildingList[0].turnSecurityToBall();
    }

    /// <summary>
    /// 生成下一层；闯关模式在最后一层之后生成底座
    /// </summary>
    private void createCheckPoint(object obj)
    {
        bool isStage = CurrentArenaType.Equals(ArenaType.StageMode);
        if (isStage && createCount > ToPoint)
        {
            return;
        }
        Building building = BuildingManage.Manage.createBuilding();
        building.gameObject.SetActive(true);
        building.transform.SetParent(AllBuilding, false);
        building.transform.localPosition = new Vector3(0, nextY, 0);
        if (isStage && createCount == ToPoint)
        {
            building.init(null, lastAngle);
        }
        else
        {
            CheckPointData checkPointData = getCheckPointData(createCount);
            lastAngle += checkPointData.yInterval * Building.SegmentAngle;
            ParameterData parameterData = DataManage.Manage.getTable<ParameterData>().getData(checkPointData.parameterId);
            building.init(parameterData.TerraceDataAry, lastAngle);
        }
        buildingList.Add(building);
        createCount++;
        nextY -= FloorStep;
    }

    /// <summary>
    /// 第 floor 层所属的检查点；超出后沿用最后一个
    /// </summary>
    private CheckPointData getCheckPointData(int floor)
    {
        CheckPointData data = null;
        foreach (int id in arenaLayoutData.parameterArray)
        {
            data = DataManage.Manage.getTable<CheckPointData>().getData(id);
            if (floor < data.checkpoint)
            {
                break;
            }
            floor -= data.checkpoint;
        }
        return data;
    }

    /// <summary>
    /// 通过（或清除）小球下方的楼层
    /// </summary>
    private void onThroughCheckPoint(object obj)
    {
        Building building = buildingList[0];
        buildingList.RemoveAt(0);
        passedList.Add(building);
        while (passedList.Count > 2)
        {
            passedList[0].doDie();
            passedList.RemoveAt(0);
        }
        CurrentTier++;
        EventManage.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);

        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            if (CurrentTier == ToPoint)
            {
                EventManage.Manage.InvokeEvent(EventKey.GameArenaBePromoted, null);
            }
        }
        else
        {
            EventManage.Manage.InvokeEvent(EventKey.PlayEnergyChange, (CurrentTier % ToPoint) / (ToPoint * 1f));
        }
    }

    /// <summary>
    /// 复活：清除撞死小球的楼层（计为通过，不得分）
    /// </summary>
    public void onContinue()
    {
        CurrentBuilding.doDie();
        EventManage.Manage.InvokeEvent(EventKey.ThroughCheckPoint, 0);
    }

    /// <summary>
    /// 复活点：下一层上方
    /// </summary>
    public float getContinuePoint
    {
        get { return CurrentBuilding.transform.position.y + FloorStep / 2; }
    }

    /// <summary>
    /// 回到大厅：回收所有楼层，下一局从顶部开始
    /// </summary>
    public void clearingSurvive()
    {
        recycleAll();
        nextY = 0;
    }

    private void recycleAll()
    {
        foreach (Building building in buildingList)
        {
            building.doDie();
        }
        foreach (Building building in passedList)
        {
            building.doDie();
        }
        buildingList.Clear();
        passedList.Clear();
    }
}
