using System;
using UnityEngine;

public class StoreUI : GameWindow
{
    public void show() { }
}
