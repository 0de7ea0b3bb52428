/*
 * The start screen: it plays the background music on init, remembers which mission is selected,
 * and hosts buttons for the store, mission select, sound, gift exchange, an on-screen log and a
 * full data reset. DeleteSave and Btn_DeleteInfos both clear mission state. The first removes one
 * mission's save and sets LastMission to -1; the second deletes every mission file and starts
 * mission 0. Gift exchange works through a callback: Btn_OpenGift registers OnGetGiftInfo on the
 * SDK interface before asking for the exchange, and the reply adjusts the gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

namespace Scrpts.Game01
{
    public class Window_Start : WindowBase
    {
        /// <summary>
        /// Mission index used by DeleteSave; Open sets it from LastMission.
        /// </summary>
        private int m_SelectIndex;
        public Image m_SoundBtnImage;
        public Sprite[] m_SoundBtnSprites;
        private void Start()
        {

        }
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            SoundManager.Instance.PlayBGM(SoundName.bgm);
        }

        private void Awake()
        {
        }

        public override void Open()
        {
            base.Open();
            // -1 marks that there is no last mission, and in that case the previous selection
            // stays.
            if (GameDataManager.LastMission != -1)
            {
                m_SelectIndex = GameDataManager.LastMission;
            }
        }

        public void DeleteSave()
        {
            GameDataManager.ClearMissionDatas(m_SelectIndex);
            MissionManager.Instance.ClearAll();
            // Resetting LastMission to -1 means the next Open keeps the current index instead of
            // reloading it.
            GameDataManager.LastMission = -1;
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
        }
        public void Btn_MissionClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Game.WindowManager.Instance.OpenWindow<Game.Window_Select>(Game.WindowName.Window_Select);
        }

        public void Btn_DeleteInfos()
        {
            // The sound choice is read before the wipe and written back after it, so a full reset
            // keeps it.
            bool sound = GameDataManager.IsOpenSound;
            FileManager.DeleteFile("BagData_HC");
            // Deletes one save file for each MissionName member, by the member's name.
            foreach (string name in Enum.GetNames(typeof(MissionName)))
            {
                FileManager.DeleteFile(name);
            }
            GameDataManager.m_BagData.Clear();
            GameDataManager.DeleteMissionDic();
            GameDataManager.m_SettingDic.Remove("Mission1Finish");
            GameDataManager.HasEndGame = false;
            MissionManager.Instance.ClearAll();
            GameDataManager.IsOpenSound = sound;
            // LastMission 0 together with StartMission(0) restarts play from the first mission.
            GameDataManager.LastMission = 0;

            GameManager.Instance.StartMission(0);
        }

        public void Btn_StoreClick()
        {
            SoundManager.Instance.PlayButtonEffect();
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
        }

        public void Btn_SoundClick()
        {
            SoundManager.Instance.PlayButtonEffect();
            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                // Sprite 0 shows sound on and sprite 1 shows it off; the choice is also stored in
                // PlayerPrefs under Sound as 1 or 0.
                m_SoundBtnImage.sprite = m_SoundBtnSprites[1];
                SoundManager.Instance.PauseBGM();

                PlayerPrefs.SetInt("Sound", 0);
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_SoundBtnImage.sprite = m_SoundBtnSprites[0];
                SoundManager.Instance.PlayBGM();

                PlayerPrefs.SetInt("Sound", 1);
            }
        }

        public void Btn_OpenGift()
        {
            SoundManager.Instance.PlayButtonEffect();
            // The handler is set before the request so the reply is delivered to OnGetGiftInfo.
            ASCSDKInterface.Instance.OnGetGiftInfo = new ASCSDKInterface.GetGiftInfo(OnGetGiftInfo);
            ASCSDKInterface.Instance.ExchangeGift("0");
        }
        private void OnGetGiftInfo(int propNumber, string msg, string type)
        {
            // A positive count adds that much gold and shows a success message, and an Unlock type
            // also saves BuyItem as 1. A count of zero or less shows a failure message.
            if (propNumber > 0)
            {
                GameDataManager.Gold += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！", true);
                if (type == "Unlock")
                {
                    Game.DataManager.SaveSetting("BuyItem", "1");
                }
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("兑换失败！", true);
            }
        }
        public void Btn_QuitGame()
        {
            Application.Quit();
        }
        public void Btn_OpenConsolo()
        {
            // The first press attaches the log viewer to the GameManager object; later presses
            // show its window again.
            if (GameManager.Instance.GetComponent<LogToScreen>() == null)
            {
                GameManager.Instance.gameObject.AddComponent<LogToScreen>();
            }
            else
            {
                GameManager.Instance.GetComponent<LogToScreen>().m_DrawWindow = true;
            }
        }

        public void TTTT()
        {
            GameDataManager.HasEndGame = true;
        }

        [Serializable]
        public class GiftInfo
        {
            public bool result;
            public int coins;
        }
    }
}
