using System;
using UnityEngine;

public class PromotedUI : GameWindow
{
    public void showPromoted(int level, Action<int> callBack) { }
}
