using UnityEngine;

/// <summary>
/// 楼层
/// </summary>
public class Building : MonoBehaviour
{
}
