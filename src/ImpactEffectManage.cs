/*
 * Keeps one instantiated impact effect per id, loading the Resources prefab ImpactEffect/Effect_
 * followed by the id on the first request; later requests return that same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImpactEffectManage : BaseManage<ImpactEffectManage>
{
    private Dictionary<int, GameObject> effectDic;
    private ImpactEffectManage()
    {
        effectDic = new Dictionary<int, GameObject>();
    }

    public GameObject getImpactEffect(int effectId)
    {
        if (!effectDic.ContainsKey(effectId))
        {
            GameObject effect = Resources.Load<GameObject>(string.Format("ImpactEffect/Effect_{0:D}", effectId));
            effect = GameObject.Instantiate(effect);
            effectDic.Add(effectId, effect);
        }

        return effectDic[effectId];
    }
}
