using System;
using UnityEngine;

public class SkinUnlockUI : GameWindow
{
    public void show(int skinId, string localization, Action<int> callBack) { }
}
