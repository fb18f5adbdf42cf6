using System;
using UnityEngine;

public class SetingUI : GameWindow
{
    public void showSeting() { }
}
