/*
 * Pools Building objects: createBuilding reuses a parked building from the queue or instantiates
 * the Resources prefab, and doBuildingDie deactivates a building and parks it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑管理器
/// </summary>
public class BuildingManage : BaseManage<BuildingManage> {

    private GameObject buildingPrefabs;

    private Queue<Building> buildCemetery;

    private BuildingManage() {
        buildCemetery = new Queue<Building>();
    }

    /// <summary>
    /// 生成建筑
    /// </summary>
    /// <returns>建筑</returns>
    public Building createBuilding() {
        Building building = null;

        // Reused buildings come back inactive, as doBuildingDie left them, so the caller must
        // activate them.
        if (buildCemetery.Count>0) {
            building = buildCemetery.Dequeue();
        } else {

            if (buildingPrefabs == null) {
                buildingPrefabs = Resources.Load<GameObject>("Building/Building");
            }

            building = GameObject.Instantiate(buildingPrefabs).GetComponent<Building>();
        }

        return building;
    }

    /// <summary>
    /// 管理建筑墓地
    /// </summary>
    public void doBuildingDie(Building building) {
        // The Contains check stops one building from being queued twice and handed out to two
        // callers.
        if (!buildCemetery.Contains(building)) {
            building.gameObject.SetActive(false);
            buildCemetery.Enqueue(building);
        }
    }
}
