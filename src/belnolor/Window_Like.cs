/*
 * Holds three buttons, each opening an external page with Application.OpenURL. The like button
 * uses AppConst.LikeUrl, the same link Window_Mail opens after confirmation.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_Like : WindowBase
    {
        public Window_Like() :
            base()
        {
        }

        public void Btn_TapTap()
        {
            Application.OpenURL("https://www.taptap.com/developer/00000");
        }

        public void Btn_WeiBo()
        {
            Application.OpenURL("https://weibo.com/u/0000000000");
        }

        public void Btn_Like()
        {
            Application.OpenURL(AppConst.LikeUrl);
        }
    }
}
