using UnityEngine;

/// <summary>
/// 楼层：一圈 12 段平台，段 i 在本层角度 i*30 处，没有平台的段是缺口
/// </summary>
public class Building : MonoBehaviour
{
    public const int SegmentCount = 12;
    public const float SegmentAngle = 360f / SegmentCount;

    private Terrace[] terraceAry = new Terrace[SegmentCount];

    /// <summary>
    /// 按 [类型, 编号] 生成平台，类型 0 为缺口；没有数据时生成底座
    /// </summary>
    public void init(int[][] terraceDataAry, float angle)
    {
        transform.localEulerAngles = new Vector3(0, angle, 0);
        for (int i = 0; i < SegmentCount; i++)
        {
            int[] terraceData = terraceDataAry == null ? new int[] { (int)TerraceType.Security, 0 } : i < terraceDataAry.Length ? terraceDataAry[i] : new int[] { 0, 0 };
            if (terraceData[0] == 0)
            {
                continue;
            }
            Terrace terrace = TerraceManage.Manage.createTerrace((TerraceType)terraceData[0], terraceData[1]);
            terrace.transform.SetParent(transform, false);
            terrace.transform.localEulerAngles = new Vector3(0, i * SegmentAngle, 0);
            terrace.setMaterial(terraceDataAry == null ? TerraceMaterialType.Bottom : terrace.terraceType.Equals(TerraceType.Obstacle) ? TerraceMaterialType.Obstacle : TerraceMaterialType.Security);
            terraceAry[i] = terrace;
        }
    }

    /// <summary>
    /// 小球（世界角度 0）下方的平台，towerAngle 为整座塔的旋转；缺口返回 null
    /// </summary>
    public Terrace getTerrace(float towerAngle)
    {
        float angle = Mathf.Repeat(-(towerAngle + transform.localEulerAngles.y), 360f);
        return terraceAry[(int)(angle / SegmentAngle) % SegmentCount];
    }

    /// <summary>
    /// 转动本层，使第一个安全平台位于小球下方（塔未旋转时），返回转后的角度
    /// </summary>
    public float turnSecurityToBall()
    {
        for (int i = 0; i < SegmentCount; i++)
        {
            if (terraceAry[i] != null && terraceAry[i].terraceType.Equals(TerraceType.Security))
            {
                transform.localEulerAngles = new Vector3(0, 360f - (i + 0.5f) * SegmentAngle, 0);
                break;
            }
        }
        return transform.localEulerAngles.y;
    }

    /// <summary>
    /// 被加速的小球击碎：所有平台换成碎裂材质
    /// </summary>
    public void doSmashed()
    {
        foreach (Terrace terrace in terraceAry)
        {
            if (terrace != null)
            {
                terrace.setMaterial(TerraceMaterialType.Smashed);
            }
        }
    }

    /// <summary>
    /// 回收平台和楼层
    /// </summary>
    public void doDie()
    {
        for (int i = 0; i < SegmentCount; i++)
        {
            if (terraceAry[i] != null)
            {
                TerraceManage.Manage.doBarrierDie(terraceAry[i]);
                terraceAry[i] = null;
            }
        }
        BuildingManage.Manage.doBuildingDie(this);
    }
}
