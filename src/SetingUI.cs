using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面：操作灵敏度、语言、切换账号
/// </summary>
public class SetingUI : GameWindow
{
    [SerializeField, Tooltip("灵敏度")]
    private Text operateText;

    [SerializeField, Tooltip("切换账号按钮")]
    private GameObject accountGo;

    public void showSeting()
    {
        operateText.text = User.Mange.Operate + string.Empty;
        accountGo.SetActive(NativeConnect.Connect.SDKChangeAccount);
        gameObject.SetActive(true);
    }

    public void btnCallBack_OperateUp()
    {
        changeOperate(1);
    }

    public void btnCallBack_OperateDown()
    {
        changeOperate(-1);
    }

    /// <summary>
    /// 灵敏度 1 到 10
    /// </summary>
    private void changeOperate(int value)
    {
        SoundManager.Manage.playEffectById(1001);
        User.Mange.Operate = Mathf.Clamp(User.Mange.Operate + value, 1, 10);
        operateText.text = User.Mange.Operate + string.Empty;
    }

    public void btnCallBack_Language()
    {
        SoundManager.Manage.playEffectById(1001);
        WindowManage.Manage.createWindow<LanguageUI>(WindowID.LanguageUI, (LanguageUI languageUI) =>
        {
            languageUI.show();
        });
    }

    public void btnCallBack_ChangeAccount()
    {
        SoundManager.Manage.playEffectById(1001);
        NativeConnect.Connect.callChangeAccount(string.Empty);
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
        WindowManage.Manage.onReturnToThePreviousLayer();
    }
}
