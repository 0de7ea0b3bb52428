/*
 * Until the game is recorded as played, opening the mission darkens the screen with a shadow image
 * and hides the bag and the common prompt. After one second it runs the intro chat, and when the
 * chat ends it opens the game and removes the shadow. The bag and the prompt come back in the
 * game's GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// 任务15管理
    /// </summary>
    public class Mission15 : MissionBase
    {
        public PCM15Game m_game;
        public Image m_shadowImage;

        public override void Open()
        {
            base.Open();
            if (!GameDataManager.GetOpreationData(OperationName.PCM15PlayGame))
            {
                Extension.Visiable(m_shadowImage);
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.gameObject.SetActive(false);
                Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                common.HidePrompt();
                Sequence s = DOTween.Sequence();
                s.AppendInterval(1);
                s.AppendCallback(() =>
                {
                    Window_Chat.ChargeStartChat(ChatName.PCM15_1, false);
                    Window_Chat.SetFinishCallBack(() =>
                    {
                        m_game.Btn_Open();
                        Extension.InVisiable(m_shadowImage);
                    });
                });
            }
        }
    }
}
