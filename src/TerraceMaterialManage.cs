/*
 * Recolours four terrace materials loaded from Resources. setMatericalColor loads them on its
 * first call, so a getMaterial call before that fails with NullReferenceException on the null
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class TerraceMaterialManage : BaseManage<TerraceMaterialManage>
{
    private Dictionary<TerraceMaterialType, Material> materialDic;

    public Material getMaterial(TerraceMaterialType type)
    {
        return materialDic[type];
    }

    public void setMatericalColor(string obstacleColor, string obstacleHDR, string securityHDR , string smashedColor)
    {   
        if (materialDic == null)
        {
            materialDic = new Dictionary<TerraceMaterialType, Material>();
            Material mat = Resources.Load<Material>("Materials/security");
            materialDic.Add(TerraceMaterialType.Security, mat);

            mat = Resources.Load<Material>("Materials/obstacle");
            materialDic.Add(TerraceMaterialType.Obstacle, mat);

            mat = Resources.Load<Material>("Materials/smashed");
            materialDic.Add(TerraceMaterialType.Smashed, mat);

            mat = Resources.Load<Material>("Materials/bottom");
            materialDic.Add(TerraceMaterialType.Bottom, mat);
        }

        // These calls change the loaded material assets themselves, so every renderer using them
        // picks up the new colours; Bottom is loaded but not recoloured here.
        materialDic[TerraceMaterialType.Obstacle].SetColor("_Color", returnColorFromString(obstacleColor));
        materialDic[TerraceMaterialType.Obstacle].SetColor("_EmissionColor", returnColorFromString(obstacleHDR));
        materialDic[TerraceMaterialType.Security].SetColor("_EmissionColor", returnColorFromString(securityHDR));
        materialDic[TerraceMaterialType.Smashed].SetColor("_Color", returnColorFromString(smashedColor));
        materialDic[TerraceMaterialType.Smashed].SetColor("_EmissionColor", returnColorFromString(smashedColor));
    }

    Color returnColorFromString(string hex)
    {
        // Reads the first six characters as RRGGBB hex pairs, e.g. "FF8000" gives bytes 255, 128,
        // 0 and colour (1, 0.502, 0) with alpha 1; a leading '#' or fewer than six characters
        // throws.
        byte R = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte G = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte B = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

        float r = R / 255f;
        float g = G / 255f;
        float b = B / 255f;

        return new Color(r, g, b);
    }
}
