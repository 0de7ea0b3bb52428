using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Intro/outro comic inside a mission: slides of IllustrationImage, each typing its subtitles
    /// one by one. A click finishes the typing or goes on; after the last slide (or a confirmed
    /// skip) it closes and calls the action given to SetCompleteAction.
    /// </summary>
    public class Window_Illustration : MonoBehaviour
    {
        public IllustrationImage[] m_Images;
        public Text m_SubtitleText;
        // Subtitle backgrounds: the big one for slides with isTitleBgBig
        public Image m_TitleBg;
        public Image m_TitleBgBig;
        // Backdrop: black or white as the slide asks
        public Image m_Bg;

        private float m_PerWordSpeed = 0.05f;
        private int m_ImageIndex;
        private int m_SubtitleIndex;
        private bool m_IsTypeWord;
        private Action m_CompleteAction;

        public void Open()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            for (int i = 0; i < m_Images.Length; i++)
            {
                m_Images[i].gameObject.SetActive(false);
            }
            ShowImage(0);
        }

        public void SetCompleteAction(Action CompleteAction)
        {
            m_CompleteAction = CompleteAction;
        }

        public void Btn_Click()
        {
            if (m_IsTypeWord)
            {
                m_SubtitleText.DOComplete();
                return;
            }
            if (m_ImageIndex < m_Images.Length && m_SubtitleIndex < m_Images[m_ImageIndex].m_subtitleId.Length)
            {
                ShowSubtitle();
            }
            else if (m_ImageIndex + 1 < m_Images.Length)
            {
                m_Images[m_ImageIndex].gameObject.SetActive(false);
                ShowImage(m_ImageIndex + 1);
            }
            else
            {
                Complete();
            }
        }

        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipIllustrationConfirm(Complete);
        }

        private void ShowImage(int Index)
        {
            m_ImageIndex = Index;
            m_SubtitleIndex = 0;
            m_SubtitleText.text = string.Empty;
            if (Index >= m_Images.Length)
            {
                return;
            }
            IllustrationImage image = m_Images[Index];
            image.gameObject.SetActive(true);
            m_TitleBgBig.enabled = image.isTitleBgBig;
            m_TitleBg.enabled = !image.isTitleBgBig;
            m_Bg.color = image.isBlackBgColor ? Color.black : Color.white;
            if (image.m_subtitleId.Length > 0)
            {
                ShowSubtitle();
            }
        }

        private void ShowSubtitle()
        {
            string text = LanguageManager.Instance.GetText(m_Images[m_ImageIndex].m_subtitleId[m_SubtitleIndex]);
            m_SubtitleIndex++;
            m_SubtitleText.text = string.Empty;
            m_IsTypeWord = true;
            m_SubtitleText.DOText(text, m_PerWordSpeed * text.Length).OnComplete(() => { m_IsTypeWord = false; });
        }

        private void Complete()
        {
            m_SubtitleText.DOKill();
            m_IsTypeWord = false;
            gameObject.SetActive(false);
            // Cleared first: the action may open the illustration again
            Action action = m_CompleteAction;
            m_CompleteAction = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
