/*
 * Shows a gallery of other games. Tapping an icon swaps the large background to that game's sprite
 * and remembers its index, and tapping the background opens the store link at the same index. Init
 * resizes the panels to full-screen values when UIRoot matches height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_MoreGame : WindowBase
    {
        public Image m_Bg;
        public Sprite[] m_Sprites;
        public RectTransform m_FullScreenSize;
        public RectTransform m_RightBg;
        /// <summary>
        /// Starts at 0, so tapping the background before any icon opens the first link.
        /// </summary>
        private int m_NowIndex;
        private string[] m_ADURL = new string[] {
            "https://play.google.com/store/apps/details?id=com.example.game1",
            "https://play.google.com/store/apps/details?id=com.example.game2",
            "https://play.google.com/store/apps/details?id=com.example.game3",
            "https://play.google.com/store/apps/details?id=com.example.game4",
            "https://play.google.com/store/apps/details?id=com.example.game5",
            "https://play.google.com/store/apps/details?id=com.example.game6",
            "https://play.google.com/store/apps/details?id=com.example.game7",
            "https://play.google.com/store/apps/details?id=com.example.game8",
            "https://play.google.com/store/apps/details?id=com.example.game9"};

        public Window_MoreGame() :
            base()
        {
        }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            if (UIRoot.Instance.m_MatchHeight)
            {
                m_FullScreenSize.sizeDelta = UIRoot.Instance.m_FullScreenSize;
                m_Bg.rectTransform.localScale = UIRoot.Instance.m_FullScreenScale;
                m_RightBg.localScale = UIRoot.Instance.m_FullScreenScale;
            }
        }

        /// <summary>
        /// The index is used for both m_Sprites and m_ADURL, so it must be valid in each. m_ADURL
        /// has nine entries, indices 0 to 8.
        /// </summary>
        public void Btn_IconClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            m_Bg.sprite = m_Sprites[index];
            m_NowIndex = index;
        }

        public void Btn_BgClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Application.OpenURL(m_ADURL[m_NowIndex]);
        }
    }
}
