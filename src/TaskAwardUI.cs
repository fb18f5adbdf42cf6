using System;
using UnityEngine;

public class TaskAwardUI : GameWindow
{
    public void showTaskAward(int param, int awardNum, string task) { }
}
