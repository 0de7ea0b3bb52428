/*
 * Keeps one room's scene in step with saved operation flags and item use. Init replays the saved
 * flags for the water puzzle, the cut door, the fire and the feather, so a reload shows the same
 * scene. The door images are switched before base.Init and the fire ones after it. Clicks need a
 * selected bag item (the match for fire, the pliers for the door) and save those same flags. The
 * exit button opens the mini game until M10Btn_Next has saved M10OutAround, and after that it goes
 * straight on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Mission10 : MissionBase
    {

        #region UI
        public GameObject LittleGame;
        public Image m_CutBut;
        public Image[] m_HideImage;
        public Image[] m_ShowImage;
        public Image m_door;
        public Image m_Refrigerator;
        /// <summary>
        /// Set from the M10CutDoor flag in Init or by cutting the door, and checked by
        /// IClickLittleGameBut.
        /// </summary>
        private bool IsDoorOpen;

        public Image m_MyFire;
        public Image m_MyFireBut;
        public Image m_MyPanBut;
        #endregion

        #region 生命周期函数
        private Window_Bag bag;
        private Window_Common common;
        public Image m_GetWaterBut;
        public Image m_Feather;

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            Window_Chat.ChargeStartChat("230", true);
        }


        #endregion

        public override void Init(MissionName Name)
        {
            if (GameDataManager.GetOpreationData("PCM10GetRightWater"))
            {
                // The water puzzle stays solved, so its opener no longer takes clicks.
                m_GetWaterBut.raycastTarget = false;
            }
            if (GameDataManager.GetOpreationData("M10CutDoor"))
            {
                IsDoorOpen = true;
                m_CutBut.raycastTarget = false;

                m_Refrigerator.raycastTarget = false;
                // The same hide/show swap that IClickCutBut performs, replayed for a saved cut.
                for (int i = 0; i < m_HideImage.Length; i++)
                {
                    m_HideImage[i].Hide();
                }
                for (int i = 0; i < m_ShowImage.Length; i++)
                {
                    m_ShowImage[i].Show();
                }
            }
            base.Init(Name);
       
            if (GameDataManager.GetOpreationData("PCM10Fired"))
            {
                m_MyFire.Show();
                m_MyFireBut.raycastTarget = false;
                m_MyPanBut.raycastTarget = true;

            }
            if (GameDataManager.GetOpreationData("PCM10FiredFeather"))
            {
                m_Feather.Hide();
            }
        }

        #region 事件监听
        /// <summary>
        /// 我要生火
        /// </summary>
        public void IWantFire() //选中火柴后生火
        {
            // Lighting needs the match selected. It shows the fire, moves clicks from the fire
            // button to the pan button, and saves PCM10Fired once. Without the match, chat 232
            // plays.
            if (bag.IsSelect("M10Match"))
            {
                SoundManager.Instance.PlayEffect(SoundName.UseMatch);
                m_MyFire.Show();
                m_MyFireBut.raycastTarget = false;
                m_MyPanBut.raycastTarget = true;
                if (!GameDataManager.GetOpreationData("PCM10Fired"))
                    GameDataManager.SaveOperationData("PCM10Fired");

                return;
            }
            Window_Chat.ChargeStartChat("232", false);
        }
        /// <summary>
        /// 关卡完成 出去转转
        /// </summary>
        public void M10Btn_Next()
        {
            // Saving M10OutAround first makes later exit clicks skip the mini game. The bag and
            // prompt that IClickLittleGameBut hid come back here.
            GameDataManager.SaveOperationData("M10OutAround");
            GameManager.Instance.GoTo(10, true);
            bag.gameObject.SetActive(true);
            common.ShowPrompt();
            GameDataManager.SaveSetting("Mission1Finish", "10");
        }
        /// <summary>
        /// 点击剪切
        /// </summary>
        public void IClickCutBut()
        {
            // Only the selected pliers open the door. They are deleted, and the saved flag and
            // image swap match what Init replays. Any other click does nothing.
            if (bag.IsSelect("M10Pliers"))
            {
                SoundManager.Instance.PlayEffect(SoundName.unlocking);
                bag.DeleteItem("M10Pliers");
                IsDoorOpen = true;
                m_door.gameObject.SetActive(false);
                m_CutBut.raycastTarget = false;
                m_Refrigerator.raycastTarget = false;
                GameDataManager.SaveOperationData("M10CutDoor");
                for (int i = 0; i < m_HideImage.Length; i++)
                {
                    m_HideImage[i].Hide();
                }
                for (int i = 0; i < m_ShowImage.Length; i++)
                {
                    m_ShowImage[i].Show();
                }
            }
        }
        /// <summary>
        /// 点击出门游戏
        /// </summary>
        public void IClickLittleGameBut()
        {
            // Until the door is cut, exiting is blocked with chat 233.
            if (IsDoorOpen)
            {
                if (!GameDataManager.GetOpreationData("M10Leave"))
                    GameDataManager.SaveOperationData("M10Leave");
                if (!GameDataManager.GetOpreationData("M10OutAround"))
                {
                    LittleGame.gameObject.SetActive(true);
                    // The bag and prompt stay hidden while the mini game is up, and M10Btn_Next
                    // shows them again.
                    bag.gameObject.SetActive(false);
                    common.HidePrompt();
                    Window_Chat.ChargeStartChat("231", true);
                }
                else
                {
                    GameManager.Instance.GoTo(10, true);

                }
            }
            else
            {
                Window_Chat.ChargeStartChat("233", true);
            }
        }
        public void IClickCostBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Skipping costs 2 gold. For example, 5 gold leaves 3 and finishes the level. Below 2,
            // the gold-shortage window opens and nothing is spent.
            if (GameDataManager.Gold>=2)
            {
                GameDataManager.Gold -= 2;
                M10Btn_Next();
            }
            else
            {
                var win = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                win.ShowGoldNotEnough();
            }
        }
        #endregion
    }
}
