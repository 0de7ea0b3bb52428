/*
 * Plays a dialogue scene. A paragraph ID maps through GameDataManager.m_ChatParagraphDic to an
 * ordered list of line text IDs, and each click either finishes typing the current line or shows
 * the next one. The static ChargeStartChat opens the window, sets the backdrop and calls
 * StartChat, which resets the position and waits one frame before showing the first line.
 * SetContentText decides which of the two portrait slots the speaker takes, greys the other slot
 * and types the text with DOTween. Close records the paragraph as watched, clears both slots and
 * runs the finish callback. The callbacks are static, so every instance shares them and they carry
 * over between chats.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Game02
{
    public class Window_Chat : WindowBase
    {
        public Image m_MaskImage;
        public Image[] m_ChImages;
        public Text[] m_ChNameTexts;
        public Image[] m_ChNameBg;
        public Text m_ContentText;
        public RectTransform m_CursorTrans;
        public RectTransform[] m_ChNameBgTrans;

        /// <summary>
        /// Seconds per character; a 40-character line types over 0.05 × 40 = 2 seconds.
        /// </summary>
        private float m_PerWordSpeed = 0.05f;

        private Sprite m_DefaultMaskSprite;

        /// <summary>
        /// Kept so that Close can save the WatchChat flag for the paragraph that was playing.
        /// </summary>
        private string m_ParagraphId;
        //当前章节对应的对话文本ID数组
        private string[] m_TextsId;
        //表示当前是第几句话
        private int m_NowIndex;
        //表示当前是否正在打印文本
        private bool m_IsTypeWord;
        //表示对话是否开始
        private bool m_IsBegin;

        /// <summary>
        /// When false, Close does not record the paragraph as watched, so ChargeStartChat can start
        /// it again later.
        /// </summary>
        private bool m_IsSave;

        //上一个说话人
        private int m_LastSide;

        /// <summary>
        /// Runs once after the window closes and is then cleared; if several actions are registered
        /// before a close, they all run together.
        /// </summary>
        private static Action m_FinishedCallBack;
        /// <summary>
        /// When set, reaching the end of the lines runs this instead of closing, and it is then
        /// cleared, so the next click past the end closes the window.
        /// </summary>
        private static Action m_ChatFinishedCallBack;

        private Sprite[] m_ChSprites;
        /// <summary>
        /// Text IDs for the speaker names. The index is the speaker type from m_ChatManDic and
        /// lines up with m_ChSprites, so speaker types must be 0 to 6.
        /// </summary>
        private string[] m_ChNames;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // The cursor bob moves down 50 units over 0.5 s and loops back and forth forever. It
            // is built once, kept alive and left paused; DelayStart plays it and Close pauses it.
            m_CursorTrans.DOAnchorPosY(-50f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();

            m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;

            m_ChNames = new string[] { "1131", "1132", "1133", "1134", "1135", "1136", "1130" };
            m_ChSprites = new Sprite[]
            {
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"PCMBoy"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"SoldierA"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"SoldierB"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"Headquarters"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"Caleb"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"PCMNicholas"),
                AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures,"PCMGirl"),
            };

            // Saved so that the plain ChargeStartChat overload can restore it after the sprite
            // overload has replaced the backdrop.
            m_DefaultMaskSprite = m_MaskImage.sprite;
        }

        /// <summary>
        /// Returns false without opening anything if the paragraph's WatchChat operation flag is
        /// already set or the paragraph has no entry in m_ChatParagraphDic. Otherwise it opens the
        /// window with the default backdrop tinted black at 40% alpha and returns true.
        /// </summary>
        public static bool ChargeStartChat(string ParagraphId,bool IsSave = true)
        {
            if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
            {
                return false;
            }

            string[] ChatTextsId;
            if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out ChatTextsId))
            {
                return false;
            }

            Window_Chat Window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            Window.m_MaskImage.sprite = Window.m_DefaultMaskSprite;
            Window.m_MaskImage.color = new Color(0,0,0,0.4f);

            Window.StartChat(ParagraphId, ChatTextsId, IsSave);
            return true;
        }
        

        /// <summary>
        /// Same checks as the other overload, but BgSprite is shown untinted as the backdrop.
        /// </summary>
        public static bool ChargeStartChat(string ParagraphId,Sprite BgSprite,bool IsSave = true)
        {
            if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
            {
                return false;
            }

            string[] ChatTextsId;
            if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out ChatTextsId))
            {
                return false;
            }

            Window_Chat Window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            Window.m_MaskImage.sprite = BgSprite;
            Window.m_MaskImage.color = Color.white;

            Window.StartChat(ParagraphId, ChatTextsId, IsSave);
            return true;
        }

        /// <summary>
        /// The null test only chooses between assigning and combining; either way every registered
        /// action runs, in the order it was added.
        /// </summary>
        public static void SetFinishCallBack(Action FinishedCallBack)
        {
            if (m_FinishedCallBack == null)
            {
                m_FinishedCallBack = FinishedCallBack;
            }
            else
            {
                m_FinishedCallBack += FinishedCallBack;
            }
        }

        public static void SetChatFinishCallBack(Action ChatFinishedCallBack)
        {
            if (m_ChatFinishedCallBack == null)
            {
                m_ChatFinishedCallBack = ChatFinishedCallBack;
            }
            else
            {
                m_ChatFinishedCallBack += ChatFinishedCallBack;
            }
        }

        /// <summary>
        /// Resets the line index and sets m_LastSide to 0, so the first new speaker goes to slot 1
        /// unless it is speaker type 0.
        /// </summary>
        private void StartChat(string ParagraphId,string[] ChatTextsId,bool IsSave)
        {
            m_ParagraphId = ParagraphId;
            m_TextsId = ChatTextsId;
            m_IsSave = IsSave;
            m_NowIndex = 0;
            m_LastSide = 0;

            StartCoroutine(DelayStart());
        }

        private System.Collections.IEnumerator DelayStart()
        {
            m_CursorTrans.DOPlayForward();

            // Waits one frame before the first line. m_IsBegin stays false until then, so
            // Btn_ContentClick ignores clicks made during that frame.
            yield return 1;

            SetContentText();

            m_IsBegin = true;

            yield break;
        }

        private void SetContentText()
        {
            // The line's text ID gives both its speaker type and its localized text.
            int ManType = GameDataManager.m_ChatManDic[m_TextsId[m_NowIndex]];
            string ChatManName = LanguageManager.Instance.GetText(m_ChNames[ManType]);
            string ChatText = LanguageManager.Instance.GetText(m_TextsId[m_NowIndex]);

            // The speaker is found on screen by matching the displayed name texts, so a slot
            // counts as occupied only while its name is non-empty; Close empties both names for
            // the next chat.
            int SideIndex = -1;
            if(m_ChNameTexts[0].text.Equals(ChatManName))
            {
                SideIndex = 0;
            }
            else if (m_ChNameTexts[1].text.Equals(ChatManName))
            {
                SideIndex = 1;
            }

            // Speaker type 0 forces m_LastSide to 1, so if it is new it lands in slot (1 + 1) % 2
            // = 0. If it is already shown, the found slot overwrites this value below.
            if (ManType == 0)
            {
                m_LastSide = 1;
            }

            if (SideIndex != -1)
            {
                // Slot 0 pairs with slot 1 and the reverse. The listener is greyed only if that
                // slot holds someone.
                int OtherSideIndex = (SideIndex + 1) % 2;
                if (!string.IsNullOrEmpty(m_ChNameTexts[OtherSideIndex].text))
                {
                    m_ChImages[OtherSideIndex].color = Color.grey;
                    // Slot 1 uses x scale -1 to mirror its portrait; slot 0 keeps a scale of 1.
                    m_ChImages[OtherSideIndex].transform.localScale = new Vector3(OtherSideIndex == 0 ? (1):(-1), 1,1);
                    m_ChNameTexts[OtherSideIndex].color = Color.grey;
                    m_ChNameBg[OtherSideIndex].color = Color.grey;
                }

                m_ChImages[SideIndex].color = Color.white;
                m_ChNameTexts[SideIndex].color = Color.white;
                m_ChNameBg[SideIndex].color = Color.white;
                m_LastSide = SideIndex;
            }
            else
            {
                // A speaker not yet shown takes the slot opposite the last speaker. For example,
                // with m_LastSide 0, type 2 takes slot 1 with the SoldierB sprite mirrored, and
                // slot 0 is greyed if occupied.
                int NewSideIndex = (m_LastSide + 1) % 2;
                m_ChImages[NewSideIndex].sprite = m_ChSprites[ManType];
                m_ChImages[NewSideIndex].transform.localScale = new Vector3(NewSideIndex == 0 ? (1) : (-1), 1, 1);
                m_ChImages[NewSideIndex].SetNativeSize();

                if (!string.IsNullOrEmpty(m_ChNameTexts[m_LastSide].text))
                {
                    m_ChImages[m_LastSide].color = Color.grey;
                    m_ChNameTexts[m_LastSide].color = Color.grey;
                    m_ChNameBg[m_LastSide].color = Color.grey;
                }

                m_ChImages[NewSideIndex].color = Color.white;
                m_ChNameTexts[NewSideIndex].color = Color.white;
                m_ChNameBg[NewSideIndex].color = Color.white;
                m_ChNameTexts[NewSideIndex].text = ChatManName;
               
                // The name background widens over 0.25 s to the name's preferred width plus 60,
                // keeping its height.
                m_ChNameBgTrans[NewSideIndex].DOSizeDelta(new Vector2( m_ChNameTexts[NewSideIndex].preferredWidth + 60,m_ChNameBgTrans[NewSideIndex].sizeDelta.y), 0.25f);
                m_LastSide = NewSideIndex;
            }

            m_ContentText.text = string.Empty;

            // Typing time grows with line length. OnComplete clears m_IsTypeWord, and it also
            // fires when a click calls DOComplete.
            m_ContentText.DOText(ChatText, m_PerWordSpeed * ChatText.Length).OnComplete(()=> { m_IsTypeWord = false; });

            m_IsTypeWord = true;
            // The index now points at the next line, so Btn_ContentClick compares it with the
            // array length to tell whether lines remain.
            m_NowIndex++;
        }

        public override void Close()
        {
            // Records the paragraph so that ChargeStartChat refuses it from now on.
            if (m_IsSave)
            {
                GameDataManager.SaveOperationData("WatchChat" + m_ParagraphId);
            }

            m_IsBegin = false;

            m_CursorTrans.DOPause();
            // Colours are set to clear and names and widths emptied, so the next chat starts with
            // both slots empty and no speaker matched by name.
            m_ChImages[1].color = m_ChImages[0].color = m_ChNameTexts[1].color = m_ChNameBg[1].color = Color.clear;
            m_ChNameTexts[1].text = m_ChNameTexts[0].text = m_ContentText.text = string.Empty;
            m_ChNameBgTrans[1].sizeDelta = m_ChNameBgTrans[0].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);

            for (int i = 0; i < m_ChNameBgTrans.Length; i++)
            {
                // Stops any running name-width tween so that it cannot resize the background after
                // the reset.
                m_ChNameBgTrans[i].DOKill();
            }


            // Finished callbacks run after the window has closed. The field is cleared before they
            // run, so a callback that starts the next chat can register that chat's callback.
            base.Close();   

            if(m_FinishedCallBack != null)
            {
                Action FinishedCallBack = m_FinishedCallBack;
                m_FinishedCallBack = null;
                FinishedCallBack();
            }
        }

        public void Btn_ContentClick()
        {
            if (!m_IsBegin)
            {
                return;
            }

            if (m_IsTypeWord)
            {
                // A click during typing shows the whole line at once; OnComplete then clears
                // m_IsTypeWord, so the next click advances.
                m_ContentText.DOComplete();
            }
            else
            {
                if (m_NowIndex < m_TextsId.Length)
                {
                    SetContentText();
                }
                else
                {
                    if (m_ChatFinishedCallBack == null)
                    {
                        Close();                        
                    }
                    else
                    {
                        m_ChatFinishedCallBack();
                        m_ChatFinishedCallBack = null;
                    }
                }
            }
        }
    }
}
