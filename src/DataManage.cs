using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据表管理器：从 Resources/Data/表名 读取各表
/// </summary>
public class DataManage : BaseManage<DataManage>
{
    private Dictionary<Type, object> tableDic = new Dictionary<Type, object>();

    /// <summary>
    /// 加载常驻数据表
    /// </summary>
    public void initForeverTable()
    {
        loadTable<ArenaLayoutData>();
        loadTable<CheckPointData>();
        loadTable<ParameterData>();
        loadTable<LevelDropData>();
        loadTable<LoginPackData>();
        loadTable<PackageData>();
        loadTable<ShopData>();
        loadTable<ShopSortData>();
        loadTable<TaskData>();
    }

    private void loadTable<T>() where T : Data
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
        DataArray<T> dataArray = JsonUtility.FromJson<DataArray<T>>(textAsset.text);
        tableDic[typeof(T)] = new DataTable<T>(dataArray.dataArray);
    }

    public DataTable<T> getTable<T>() where T : Data
    {
        return tableDic[typeof(T)] as DataTable<T>;
    }
}

/// <summary>
/// 一张数据表，按 id 索引
/// </summary>
public class DataTable<T> where T : Data
{
    public Dictionary<int, T> table = new Dictionary<int, T>();

    public DataTable(T[] dataArray)
    {
        foreach (T data in dataArray)
        {
            table.Add(data.id, data);
        }
    }

    public T getData(int id)
    {
        return table[id];
    }
}
