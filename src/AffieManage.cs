using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 积分公告管理器：短暂显示本次得分
/// </summary>
public class AffieManage : MonoBehaviour
{
    [SerializeField, Tooltip("得分文本")]
    private Text affieText;

    public void showAffie(int score, int count)
    {
        affieText.text = "+" + score;
        affieText.gameObject.SetActive(true);
        StopCoroutine("hideAffie");
        StartCoroutine("hideAffie");
    }

    private IEnumerator hideAffie()
    {
        yield return new WaitForSeconds(1f);
        affieText.gameObject.SetActive(false);
    }
}
