using System;
using UnityEngine;

public class Turntable : GameWindow
{
    public void showTurntable(Action<bool> callBack) { }
}
