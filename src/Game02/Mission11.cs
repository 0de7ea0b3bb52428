/*
 * Scene controller for mission 11. Awake gets the bag and common windows and plays chat 240. Init
 * restores the room once the silencer has been taken from the piano. IReadyTokill opens the
 * shooting mini-game only for the pistol, and KillGamePanel brings back the bag and prompt it
 * hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Game02
{
    public class Mission11 : MissionBase
    {
        public GameObject m_LittleGame;
        Window_Bag bag;
        Window_Common common;
        public Image m_PianoBut;
        public Image m_BackRoom;
        public Image m_Silence;
        public Image m_SilenceBut;
        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            Window_Chat.ChargeStartChat("240", true);
        }
        public override void Init(MissionName Name)
        {
            // PianoPop saves PCM11GetSilence once the silencer becomes takeable. From then on the
            // piano stops taking clicks, and the silencer sits at a fixed spot and is clickable.
            if(GameDataManager.GetOpreationData("PCM11GetSilence")==true)
            {
                m_PianoBut.raycastTarget = false;
                m_BackRoom.Show();
                m_Silence.transform.localPosition = new Vector3(-466.4f,-175.6f,0);
                m_Silence.Show();
                m_SilenceBut.raycastTarget = true;
            }
            base.Init(Name);
        }
        public void IReadyTokill()
        {

            // After a win the mini-game is skipped and the player goes straight to mission
            // index 11.
            if (GameDataManager.GetOpreationData("IWin") == true)
            {
                GameManager.Instance.GoTo(11, true);
                return;
            }

            // The pistol is deleted from the bag here, so M11UseGun is saved the first time. Later
            // attempts then open the game without needing the pistol.
            if (bag.IsSelect("M11Pistolwithasilencer") == true || GameDataManager.GetOpreationData("M11UseGun") == true)
            {
                bag.DeleteItem("M11Pistolwithasilencer");//删除背包中枪的格子
                bag.gameObject.SetActive(false);
                common.HidePrompt();
                m_LittleGame.SetActive(true);
                if (GameDataManager.GetOpreationData("M11UseGun") == false)
                {
                    GameDataManager.SaveOperationData("M11UseGun");
                }
                return;
            }
            Window_Chat.ChargeStartChat("250", true);
        }
    }
}
