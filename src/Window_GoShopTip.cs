/*
 * Prompt whose button opens the store through Window_Store.OpenWindow1 and then closes itself.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;



public class Window_GoShopTip : WindowBase
{

    public void Btn_GoShop()
    {
        Window_Store.OpenWindow1();
        Close();
    }

    public static Window_GoShopTip OpenWindow()
    {
        return Game.WindowManager.Instance.OpenWindow<Window_GoShopTip>(Game.WindowName.Window_GoShopTip);
    }

}
