using System;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    /// <summary>
    /// Dialogue window: shows a paragraph of the Chats table line by line. Each line's text comes
    /// from LanguageManager; GameDataManager.m_ChatInfoDic gives its speaker name id and portrait
    /// sprite (either may be empty).
    /// </summary>
    public class Window_Chat : WindowBase
    {
        public Text m_NameText;
        public Text m_ContentText;
        public Image m_ChImage;

        private string m_ChatId;
        private string[] m_TextIds;
        private int m_NowIndex;
        private bool m_IsSave;
        private Action m_FinishCallBack;

        public bool m_IsChatting { get; private set; }

        public static Window_Chat OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
        }

        /// <summary>
        /// Starts a paragraph and returns true. Returns false, and starts nothing, while another
        /// chat or the guide is showing, when the paragraph was already watched ("WatchChat" + id
        /// is saved at its end when isSave) or when it has no lines.
        /// </summary>
        public bool StartChat(string id, bool isSave = true)
        {
            string[] textIds;
            if (m_IsChatting || UIRoot.Instance.m_Guide.gameObject.activeSelf
                || GameDataManager.Instance.GetOpreationData("WatchChat" + id)
                || !GameDataManager.Instance.m_ChatParagraphDic.TryGetValue(id, out textIds))
            {
                // A window opened only for this call does not stay up empty.
                if (!m_IsChatting)
                    gameObject.SetActive(false);
                return false;
            }
            m_ChatId = id;
            m_TextIds = textIds;
            m_IsSave = isSave;
            m_NowIndex = 0;
            m_FinishCallBack = null;
            m_IsChatting = true;
            Open();
            // The mission stops checking its chats until this one ends.
            SetMissionChargeChat(false);
            ShowLine();
            return true;
        }

        /// <summary>
        /// Sets what runs when the current chat ends; with no chat running it is dropped.
        /// </summary>
        public void SetFinishCallBack(Action FinishCallBack)
        {
            if (m_IsChatting)
                m_FinishCallBack = FinishCallBack;
        }

        public void Btn_ContentClick()
        {
            if (!m_IsChatting)
                return;
            if (m_NowIndex < m_TextIds.Length)
                ShowLine();
            else
                FinishChat();
        }

        private void ShowLine()
        {
            string textId = m_TextIds[m_NowIndex];
            m_ContentText.text = LanguageManager.Instance.GetText(textId);
            string[] info;
            GameDataManager.Instance.m_ChatInfoDic.TryGetValue(textId, out info);
            bool hasName = info != null && !string.IsNullOrEmpty(info[0]);
            m_NameText.text = hasName ? LanguageManager.Instance.GetText(info[0]) : string.Empty;
            m_ChImage.enabled = info != null && !string.IsNullOrEmpty(info[1]);
            if (m_ChImage.enabled)
                m_ChImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, info[1]);
            m_NowIndex++;
        }

        private void FinishChat()
        {
            if (m_IsSave)
                GameDataManager.Instance.SaveOperationData("WatchChat" + m_ChatId);
            m_IsChatting = false;
            Close();
            SetMissionChargeChat(true);
            // Cleared before it runs, so the callback may start the next chat.
            Action callBack = m_FinishCallBack;
            m_FinishCallBack = null;
            if (callBack != null)
                callBack();
        }

        private void SetMissionChargeChat(bool value)
        {
            MissionBase mission = MissionManager.Instance.m_MissionNow;
            if (mission != null)
                mission.m_ChargeChat = value;
        }
    }
}
