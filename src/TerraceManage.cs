/*
 * Pools terrace objects per type and per numbered variant. createTerrace reuses a parked instance
 * or instantiates a prefab loaded once from Resources; doBarrierDie deactivates an instance and
 * parks it in its queue for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerraceManage : BaseManage<TerraceManage>
{
    /// <summary>
    /// 墓地总和的集合
    /// </summary>
    private Dictionary<TerraceType, Queue<Terrace>[]> terraceCemetery;
    private Dictionary<TerraceType, Dictionary<int, GameObject>> prefabsDic;

    /// <summary>
    /// The constructor gives Obstacle five queues (indices 0–4) and Security four (0–3), so any
    /// other index throws IndexOutOfRangeException.
    /// </summary>
    private TerraceManage()
    {
        terraceCemetery = new Dictionary<TerraceType, Queue<Terrace>[]>();

        Queue<Terrace>[] obstacleCemetery = new Queue<Terrace>[5];
        Queue<Terrace>[] securityCemetary = new Queue<Terrace>[4];
        for (int i = 0; i < obstacleCemetery.Length; i++)
        {
            // One loop fills both arrays, guarded because the security array is shorter.
            if (i < securityCemetary.Length)
            {
                securityCemetary[i] = new Queue<Terrace>();
            }

            obstacleCemetery[i] = new Queue<Terrace>();
        }

        terraceCemetery.Add(TerraceType.Security, securityCemetary);
        terraceCemetery.Add(TerraceType.Obstacle, obstacleCemetery);

        prefabsDic = new Dictionary<TerraceType, Dictionary<int, GameObject>>();
        prefabsDic.Add(TerraceType.Security, new Dictionary<int, GameObject>());
        prefabsDic.Add(TerraceType.Obstacle, new Dictionary<int, GameObject>());
    }

    /// <summary>
    /// 生成障碍
    /// </summary>
    /// <param name="type">障碍类型</param>
    /// <param name="index">障碍编号</param>
    /// <returns></returns>
    public Terrace createTerrace(TerraceType type, int index)
    {
        Terrace terrace = null;
        Queue<Terrace> tempQueue = terraceCemetery[type][index];
        if (tempQueue.Count > 0)
        {
            terrace = tempQueue.Dequeue();
        }
        else
        {
            if (!prefabsDic[type].ContainsKey(index))
            {
                // The path is the type name and index, e.g. Obstacle with index 2 loads
                // Terrace/Obstacle_2; the prefab is cached, so later misses skip the load.
                GameObject go = Resources.Load<GameObject>(string.Format("Terrace/{0:s}_{1:D}", type.ToString(), index));
                prefabsDic[type].Add(index, go);
            }

            terrace = Instantiate(prefabsDic[type][index]).GetComponent<Terrace>();
        }

        terrace.gameObject.SetActive(true);
        return terrace;
    }

    /// <summary>
    /// 死亡障碍，放进墓地
    /// </summary>
    /// <param name="terrace"></param>
    public void doBarrierDie(Terrace terrace)
    {
        // The queue is chosen by the instance's own terraceType and tempId, and the Contains check
        // keeps the same instance from being queued twice.
        if (!terraceCemetery[terrace.terraceType][terrace.tempId].Contains(terrace))
        {
            terrace.gameObject.SetActive(false);
            terraceCemetery[terrace.terraceType][terrace.tempId].Enqueue(terrace);
        }
    }
}
