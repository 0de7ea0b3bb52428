/*
 * Shows the map window. It highlights the entry for the current mission and lays out localized
 * place names horizontally or vertically depending on the language. Its exchange button spins a
 * tai chi image and switches to the paired mission. Init must run before Open, since Open uses the
 * RectTransforms that Init caches.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class Window_Map : WindowBase
    {
        public Image[] m_NamesBg;
        public Text[] m_Names;
        public Sprite[] m_NameSprites;
        private RectTransform[] m_NamesBgTrans;
        /// <summary>
        /// The value -1 matches no language, so the first Open always fills in the names.
        /// </summary>
        private int m_NowLanguage = -1;

        public RectTransform m_TaiChiTrans;

        public Window_Map() :
            base()
        {
        }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            m_NamesBgTrans = new RectTransform[m_NamesBg.Length];
            for (int i = 0; i < m_NamesBg.Length; i++)
            {
                m_NamesBgTrans[i] = m_NamesBg[i].rectTransform;
            }
        }

        public override void Open()
        {
            base.Open();
            if (m_NowLanguage != GameDataManager.Instance.Language)
            {
                RefreshLanguageText();
            }
            // Two missions share one map entry, so the mission value halved gives the entry:
            // values 6 and 7 (Mission5 and Mission10) both give index 3. The index must stay inside m_NamesBg.
            int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName / 2;

            // Every entry is reset to the plain sprite and black text before the current one is
            // highlighted, so only one entry stays selected.
            for (int i = 0; i < m_NamesBgTrans.Length; i++)
            {
                m_NamesBg[i].sprite = m_NameSprites[0];
                m_Names[i].color = Color.black;
            }
            m_NamesBg[index].sprite = m_NameSprites[1];
            m_Names[index].color = Color.white;
        }

        public void RefreshLanguageText()
        {
            m_NowLanguage = GameDataManager.Instance.Language;
            // Languages 1, 6 and 7 get a vertical label, with a fixed width of 40 and a height of
            // the wrapped text plus 50. The rest get a width of the text plus 50 and a height of
            // 40, so a preferred width of 120 gives 170 by 40.
            if (m_NowLanguage == 1 || m_NowLanguage == 6 || m_NowLanguage == 7)
            {
                for (int i = 0; i < m_Names.Length; i++)
                {
                    m_Names[i].horizontalOverflow = HorizontalWrapMode.Wrap;
                    m_Names[i].verticalOverflow = VerticalWrapMode.Overflow;
                    // Name i uses the text id MainRoom + i, so the labels must be in the same
                    // order as those ids.
                    m_Names[i].text = LanguageManager.Instance.GetText(((int)TextID.MainRoom + i).ToString());
                    m_NamesBgTrans[i].sizeDelta = new Vector2(40, m_Names[i].preferredHeight + 50);
                }
            }
            else
            {
                for (int i = 0; i < m_Names.Length; i++)
                {
                    m_Names[i].horizontalOverflow = HorizontalWrapMode.Overflow;
                    m_Names[i].verticalOverflow = VerticalWrapMode.Truncate;
                    m_Names[i].text = LanguageManager.Instance.GetText(((int)TextID.MainRoom + i).ToString());
                    m_NamesBgTrans[i].sizeDelta = new Vector2(m_Names[i].preferredWidth + 50, 40);
                }
            }
        }

        public void Btn_Exchange()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission11)
            {
                WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat("60", false);
                return;
            }
            // Makes the load image catch raycasts for the spin and the switch that follows.
            UIRoot.Instance.m_LoadImage.raycastTarget = true;
            m_TaiChiTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.LocalAxisAdd).OnComplete(() =>
            {
                // Odd values step down and even ones step up, so the pair flips: 7 goes to 6, and
                // 6 goes to 7.
                if ((int)MissionManager.Instance.m_MissionNow.m_MissionName % 2 == 1)
                {
                    GameManager.Instance.GoTo(MissionManager.Instance.m_MissionNow.m_MissionName - 1, true, this.gameObject);
                }
                else
                {
                    GameManager.Instance.GoTo(MissionManager.Instance.m_MissionNow.m_MissionName + 1, true, this.gameObject);
                }
            });
        }
    }
}
