/*
 * Asks before a download on a non-WiFi connection and shows the size passed in as text in the
 * message. Confirming runs the stored callback and closes; cancelling only closes. OpenWindow sets
 * the content right after opening.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class Window_DownTip : WindowBase
{
    public Text m_Text;
    private string str = "你现在正在使用非WIFI网络,下载新章节将会消耗{0}M流量";
    private System.Action OnDownCall;


    public void SetContent(string num, System.Action downCall)
    {
        OnDownCall = downCall;
        m_Text.text = string.Format(str, num);
    }



    public void Btn_Down()
    {
        if (OnDownCall != null)
            OnDownCall();
        Btn_CloseWindow();

    }


    public void Btn_Cancel()
    {
        Btn_CloseWindow();
    }

    public static Window_DownTip OpenWindow(string num, System.Action downCall)
    {
        var w = Game.WindowManager.Instance.OpenWindow<Window_DownTip>(Game.WindowName.Window_DownTip);
        w.SetContent(num, downCall);
        return w;
    }
}
