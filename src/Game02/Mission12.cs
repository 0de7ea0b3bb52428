/*
 * Drives the mission's main scene. Init restores the window, chest and wire from saved flags
 * before base.Init and the opening chat 260. The click handlers change the same objects and save
 * the same flags when the player uses the hammer or the dagger, and the dagger yields M12Cable,
 * which LightingPop needs. Btn_Next plays chat 261 and then an illustration the first time, and on
 * that press and every later one it goes to 12 through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class Mission12 : MissionBase
    {
        public GameObject m_buttonObject;
        public Image m_Window, m_WindowOpen, m_WindowPop;
        public Image[] m_HideImage, m_ShowImage, m_RaycastTrue;
        public Image m_ShadowImage;
        public Text m_WaitText;
        public Window_Illustration m_IllustrationObject;
        public Image m_ChestBut,m_Wire;
        public Image[] m_IllustrationImage;
        public Image m_blackImage;
        public Text m_IllustrationText;
        public GameObject m_IllustrationBg;
        float m_dramaSpeed = 0.15f;
        private Window_Bag bag;
        private Window_Common common;
        private Sequence m_illustationSeq;
        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        }
        public override void Init(MissionName Name)
        {
            // Both locks must be saved for the window to show open. ColorLockMgr and NumberLockMgr
            // apply the same test when the second of them opens.
            if (GameDataManager.GetOpreationData("PCM12ColorLockMgr") && GameDataManager.GetOpreationData("PCM12NumberLockMgr"))
            {
                m_Window.Hide();
                m_WindowOpen.Show();
                m_WindowOpen.raycastTarget = true;
                m_WindowPop.raycastTarget = false;
            }

            // Repeats the visual changes from IClickBut for a chest broken on an earlier visit,
            // including deleting M12Hammer from the bag.
            if (GameDataManager.GetOpreationData("PCM12ChestBroken"))
            {
                for (int i = 0; i < m_HideImage.Length; i++)
                {
                    m_HideImage[i].Hide();
                }
                for (int i = 0; i < m_ShowImage.Length; i++)
                {
                    m_ShowImage[i].Show();
                }

                for (int i = 0; i < m_RaycastTrue.Length; i++)
                {
                    m_RaycastTrue[i].raycastTarget = true;
                }

                m_ChestBut.raycastTarget = false;
                bag.DeleteItem("M12Hammer");


            }
            // A wire cut on an earlier visit is deactivated and no longer takes taps.
            if (GameDataManager.GetOpreationData("PCM12GetWire"))
            {
                m_Wire.raycastTarget = false;
                m_Wire.gameObject.SetActive(false);
            }


            base.Init(Name);

            Window_Chat.ChargeStartChat("260", true);
        }



        /// <summary>
        /// The illustration plays only while PCM12ActionFinish is unsaved. The callback set after
        /// chat 261 opens it once that chat finishes.
        /// </summary>
        public void Btn_Next()
        {

            if (GameDataManager.GetOpreationData("PCM12ActionFinish"))
            {
                GameManager.Instance.GoTo(12, true);
            }
            else
            {
                Window_Chat.ChargeStartChat("261", false);
                Window_Chat.SetFinishCallBack(() => { 

                    PlayIllustration();
                });
            }
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.MoreGameUrl);
        }

        /// <summary>
        /// Returns to the start screen, hides this scene's buttons and closes the mission, then
        /// also hides the start window's mission select panel.
        /// </summary>
        public void Btn_BackGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToStart();
            m_buttonObject.SetActive(false);
            Close();
            WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).m_MissionSelectPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// OverIllustration is registered as the completion action, so finishing the illustration
        /// saves the flag and moves on.
        /// </summary>
        private void PlayIllustration()
        {
            m_IllustrationObject.Open();
            m_IllustrationObject.SetCompleteAction(OverIllustration);
        }


        public void OverIllustration()
        {
            // Saved before GoTo, into this mission's data, which the next button checks so the
            // illustration plays only once.
            GameDataManager.SaveOperationData("PCM12ActionFinish");
            GameManager.Instance.GoTo(12, true);
        }

        /// <summary>
        /// Needs M12Hammer selected in the bag; otherwise chat 279 plays and nothing changes. The
        /// saved PCM12ChestBroken flag lets Init redo these changes on reload.
        /// </summary>
        public void IClickBut()
        {
            if (bag.IsSelect("M12Hammer"))
            {
                SoundManager.Instance.PlayEffect(SoundName.glassBroken);
                for (int i = 0; i < m_HideImage.Length; i++)
                {
                    m_HideImage[i].Hide();
                }
                for (int i = 0; i < m_ShowImage.Length; i++)
                {
                    m_ShowImage[i].Show();
                }

                for (int i = 0; i < m_RaycastTrue.Length; i++)
                {
                    m_RaycastTrue[i].raycastTarget = true;
                }

                m_ChestBut.raycastTarget = false;
                bag.DeleteItem("M12Hammer");
                GameDataManager.SaveOperationData("PCM12ChestBroken");
            }
            else 
            {
                Window_Chat.ChargeStartChat("279", false);
            }
        }

        /// <summary>
        /// Swaps the selected M12Dagger for M12Cable and saves PCM12GetWire. Without the dagger,
        /// chat 280 plays.
        /// </summary>
        public void IClickWire() 
        {
            if (bag.IsSelect("M12Dagger"))
            {
                SoundManager.Instance.PlayEffect(SoundName.CutRope);
                m_Wire.raycastTarget = false;
                m_Wire.Hide();
                GameDataManager.SaveOperationData("PCM12GetWire");
                bag.DeleteItem("M12Dagger");
                bag.GetItem(GameDataManager.GetItemInfo("M12Cable"), true, true);
            }
            else 
            {
                Window_Chat.ChargeStartChat("280", false);
            }
        }

    }
}
