using UnityEngine;

/// <summary>
/// 平台
/// </summary>
public class Terrace : MonoBehaviour
{
    public TerraceType terraceType;
    public int tempId;
}
