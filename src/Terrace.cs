/*
 * A platform piece that holds its type and prefab number for pooling; setMaterial swaps its
 * renderer's material for the one given for a type.
 */
using UnityEngine;

/// <summary>
/// 平台
/// </summary>
public class Terrace : MonoBehaviour
{
    public TerraceType terraceType;

    /// <summary>
    /// 预制体编号，回收时按类型和编号放回墓地
    /// </summary>
    public int tempId;

    [SerializeField, Tooltip("渲染器")]
    private MeshRenderer meshRenderer;

    public void setMaterial(TerraceMaterialType type)
    {
        meshRenderer.material = TerraceMaterialManage.Manage.getMaterial(type);
    }
}
