/*
 * Popup for the magnet maze. Using the M9Magnet item on it unlocks the Next and Reset buttons.
 * Reset returns the magnet to a fixed position, and Next pays gold through Magnet to release the
 * key. Init rebuilds this state from saved flags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
	public class MazeChestPop : MissionPanelBase
	{
        private Window_Bag bag;
        public GameObject NextBut;
        public GameObject ResetBut;
        public Image m_ReallyKey;
        public Image m_MyMagnet;
        public override void Open()
        {
            base.Open();
             
        }

        public override void Init()
        {
            // bag is assigned only here, so IClickMaze needs Init to have run first.
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (GameDataManager.GetOpreationData("PCM9UseKMagnet"))
            {
                NextBut.SetActive(true);
                ResetBut.SetActive(true);
            }
            // Checked after the magnet flag, so a key released by the exit or by gold overrides
            // the buttons shown above and hides them again.
            if (GameDataManager.GetOpreationData("M9KeyOut") ||GameDataManager.GetOpreationData("M9CostGold") )
            {
                m_MyMagnet.Hide();
                m_ReallyKey.Show();
                NextBut.SetActive(false);
                ResetBut.SetActive(false);
                m_ReallyKey.raycastTarget = true;
            }
            base.Init();
        }

        public void IClickMaze()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (bag.IsSelect("M9Magnet"))
            {
                bag.DeleteItem("M9Magnet");
                NextBut.SetActive(true);
                ResetBut.SetActive(true);
                GameDataManager.SaveOperationData("PCM9UseKMagnet");
            }
            else
            {
                Window_Chat.ChargeStartChat("222", false);
                UIRoot.Instance.ShowTop("2903");
            }
        }

        public void ResetGame()
        {
            // Snaps the magnet back to this fixed anchored position without touching any saved
            // flag.
            m_MyMagnet.rectTransform.anchoredPosition = new Vector2(-253.8558f,-154f);
        }

        public void NextLevel()
        {
            Magnet.Instance.ICostGold();
        }
    }
}
