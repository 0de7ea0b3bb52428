/*
 * Shows a rating prompt. Init stretches the mask to full screen, sets localized button and body
 * texts and hides the black overlay. Closing it, whether directly or after Btn_Aprise opens the
 * configured link, also closes the chat window and returns the game to its start screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    public class Window_Aprise : WindowBase
    {
        public Text m_ContentText;
        public Text m_ApriseText;
        public Text m_CancelText;
        public RectTransform m_MaskTrans;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            ExtensionText.SetText(m_ApriseText, TextID.BtnAppraise);
            ExtensionText.SetText(m_CancelText, TextID.BtnCancel);
            m_ContentText.text = LanguageManager.Instance.GetText("2049");
            UIRoot.Instance.HideBlack(true);
        }

        public override void Close()
        {
            base.Close();
            WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
            GameManager.Instance.BackToStart();
        }

        public void Btn_Aprise()
        {
            Application.OpenURL(AppConst.LikeUrl);
            this.Close();
        }
    }
}
