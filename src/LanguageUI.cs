/*
 * Runs the language picker, which has a catalogue of toggles and a confirm panel. init matches
 * each code in languageAry to the child of Content at the same index and turns on the toggle for
 * the current language. Turning a toggle on stores its code and switches to the confirm panel. OK
 * applies the code through GameManage, while NO and Back reset the toggles to the current language
 * and close the window. show always reopens on the catalogue.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LanguageUI : GameWindow
{
	private GameObject catalogue;
	private GameObject really;
    private Toggle[] tgAry;
	private string[] languageAry;
	private string language=string.Empty;

	public override void init()
	{
        languageAry = new string[] { "CN", "TW", "EN", "JP", "KO", "DE", "FR", "RU" };
        tgAry = new Toggle[languageAry.Length];

		catalogue = transform.Find("Catalogue").gameObject;
		really = transform.Find("Really").gameObject;
		Transform parent = catalogue.transform.Find("Content");
        for (int i = 0; i < languageAry.Length; i++)
        {
            // Each iteration gets its own copy of the code for the lambda to capture, because the
            // lambda runs later.
            string lang = languageAry[i];
            // The order of Content's children must match languageAry, and Content needs at least
            // as many children as there are codes.
            Toggle toggle = parent.GetChild(i).GetComponent<Toggle>();
            if (languageAry[i].Equals(LocalizationManager.CurrentLanguage))
            {
                // The toggle is set before its listener is added, so the initial selection does
                // not open the confirm panel.
                toggle.isOn = true;
            }
            toggle.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    onValueChanged_Language(lang);
                }
            });
            tgAry[i] = toggle;
        }

		really.transform.Find("OK").GetComponent<Button>().onClick.AddListener(btnCallBack_Ok);
		really.transform.Find("NO").GetComponent<Button>().onClick.AddListener(btnCallBack_no);
		transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Back);
	}	

	private void onValueChanged_Language(string language)
	{
		SoundManager.Manage.playEffectById(1001);
        this.language = language;
		catalogue.SetActive(false);
		really.SetActive(true);
	}

	private void btnCallBack_Ok()
	{
		SoundManager.Manage.playEffectById(1001);
		GameManage.Interface.setLanguage(language);
		gameObject.SetActive(false);
	}
	
	private void btnCallBack_no()
	{
        btnCallBack_Back();
	}

	private void btnCallBack_Back()
	{
		for (int i = 0; i < languageAry.Length; i++)
		{
            if (languageAry[i].Equals(LocalizationManager.CurrentLanguage))
			{
                if (!tgAry[i].isOn)
				{
                    // Turning the current language's toggle back on fires its listener, which
                    // reopens the confirm panel. That has no visible effect because the window is
                    // hidden just below and show resets both panels.
                    tgAry[i].isOn = true;
				}                
			}
            else {
                tgAry[i].isOn = false;
            }
		}
        SoundManager.Manage.playEffectById(1001);
        gameObject.SetActive(false);
	}	

	public void show()
	{
		catalogue.SetActive(true);
		really.SetActive(false);
		gameObject.SetActive(true);
	}
}
