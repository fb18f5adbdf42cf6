/*
 * Runs the skin shop. init binds buy button i to group i+1 and skin button i to the skin of
 * ShopData row i+1, and keeps those skin ids in skinIdAry. Buying spends the group's price on one
 * random unowned skin from that group, and choosing an owned skin puts it in use. show and both
 * actions end in refresh, which redraws the lock and in-use marks and hides the buy buttons of
 * groups that are fully owned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤商店：每组按价格随机获得一个未拥有的皮肤，选择已拥有的皮肤使用
/// </summary>
public class StoreUI : GameWindow
{
    [SerializeField, Tooltip("每组价格")]
    private Text[] priceTextAry;

    [SerializeField, Tooltip("每组购买按钮")]
    private Button[] buyBtnAry;

    [SerializeField, Tooltip("商品按钮，按 ShopData id 顺序")]
    private Button[] skinBtnAry;

    private int[] skinIdAry;

    public override void init()
    {
        for (int i = 0; i < buyBtnAry.Length; i++)
        {
            // A new local each pass: the lambda must capture it, because i is one variable for the
            // whole loop and would read buyBtnAry.Length when clicked.
            int sortId = i + 1;
            priceTextAry[i].text = DataManage.Manage.getTable<ShopSortData>().getData(sortId).randomprice + string.Empty;
            buyBtnAry[i].onClick.AddListener(() => onBuy(sortId));
        }
        skinIdAry = new int[skinBtnAry.Length];
        for (int i = 0; i < skinBtnAry.Length; i++)
        {
            int skinId = DataManage.Manage.getTable<ShopData>().getData(i + 1).resource;
            skinIdAry[i] = skinId;
            skinBtnAry[i].onClick.AddListener(() => onChooseSkin(skinId));
        }
    }

    public void show()
    {
        refresh();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 未拥有的皮肤显示锁，正在使用的显示标记；没有可获得皮肤的组不能购买
    /// </summary>
    private void refresh()
    {
        List<int> userSkins = new List<int>(User.Mange.UserSkinArray);
        for (int i = 0; i < skinBtnAry.Length; i++)
        {
            skinBtnAry[i].transform.Find("Lock").gameObject.SetActive(!userSkins.Contains(skinIdAry[i]));
            skinBtnAry[i].transform.Find("Use").gameObject.SetActive(skinIdAry[i] == User.Mange.UseSkin);
        }
        for (int i = 0; i < buyBtnAry.Length; i++)
        {
            // A group with no unowned skin left has its buy button hidden; for example, a group of
            // 3 skins that are all owned gives a count of 0.
            buyBtnAry[i].gameObject.SetActive(getLackSkins(i + 1).Count > 0);
        }
    }

    private List<int> getLackSkins(int sortId)
    {
        List<int> userSkins = new List<int>(User.Mange.UserSkinArray);
        List<int> lackSkins = new List<int>();
        foreach (int shopId in DataManage.Manage.getTable<ShopSortData>().getData(sortId).ItemAry)
        {
            int skinId = DataManage.Manage.getTable<ShopData>().getData(shopId).resource;
            if (!userSkins.Contains(skinId))
            {
                lackSkins.Add(skinId);
            }
        }
        return lackSkins;
    }

    private void onBuy(int sortId)
    {
        SoundManager.Manage.playEffectById(1001);
        int price = DataManage.Manage.getTable<ShopSortData>().getData(sortId).randomprice;
        List<int> lackSkins = getLackSkins(sortId);
        // Returns silently, after the sound, when nothing is left or the gems fall short; a
        // balance equal to the price is enough.
        if (lackSkins.Count == 0 || GemManage.Instance.PlayerGem < price)
        {
            return;
        }
        // Gems are deducted before the skin is granted; sortId - 1 turns the group id back into
        // the button index for the effect position.
        GemManage.Instance.onGemChange(-price, (Vector2)buyBtnAry[sortId - 1].transform.localPosition);
        // The int upper bound of Range is excluded, so with 3 missing skins the index is 0, 1 or
        // 2.
        User.Mange.addSkin(lackSkins[Random.Range(0, lackSkins.Count)]);
        refresh();
    }

    private void onChooseSkin(int skinId)
    {
        SoundManager.Manage.playEffectById(1001);
        if (new List<int>(User.Mange.UserSkinArray).Contains(skinId))
        {
            User.Mange.UseSkin = skinId;
            EventManage.Manage.InvokeEvent(EventKey.UseSkinChange, skinId);
            refresh();
        }
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        WindowManage.Manage.onReturnToThePreviousLayer();
    }
}
