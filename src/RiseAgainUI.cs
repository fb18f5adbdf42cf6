using System;
using UnityEngine;

public class RiseAgainUI : GameWindow
{
    public void show(float progress) { }
}
