/*
 * Error window whose retry button runs the action given to OpenWindow, if there is one, and then
 * closes.
 */
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_NetWorkError :WindowBase
{

    public System.Action onAcion;

    public void Btn_ReTry()
    {
        if (onAcion != null)
            onAcion();
        Close();
    }

    public static Window_NetWorkError OpenWindow(System.Action action)
    {
       var w= WindowManager.Instance.OpenWindow<Window_NetWorkError>(Game.WindowName.Window_NetWorkError);
        w.onAcion = action;
        return w;
    }
}
