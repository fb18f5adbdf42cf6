/*
 * Shows the unlock window for one skin: show loads Resources/Skin/skin_<id> onto the renderer's
 * material, sets the localized text and keeps the id and callback; OK plays a sound, hides the
 * window, then passes that id back.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤解锁界面
/// </summary>
public class SkinUnlockUI : GameWindow
{
    [SerializeField, Tooltip("皮肤图片")]
    private MeshRenderer skinRenderer;

    [SerializeField, Tooltip("解锁文案")]
    private Localize describe;

    private int skinId;
    private Action<int> callBack;

    public void show(int skinId, string localization, Action<int> callBack)
    {
        this.skinId = skinId;
        this.callBack = callBack;
        skinRenderer.material.SetTexture("_MainTex", Resources.Load<Texture>("Skin/skin_" + skinId));
        describe.SetTerm(localization);
        gameObject.SetActive(true);
    }

    public void btnCallBack_Ok()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        callBack(skinId);
    }
}
