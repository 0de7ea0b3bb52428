/*
 * Start menu window. It starts the background music when first created and keeps the sound button
 * sprite in step with DataManager.IsOpenSound, where sprite 0 means on and sprite 1 means off. It
 * also opens the mission-select and store windows, redeems gifts through the SDK interface and
 * quits the application.
 */
using Papabox.SDK;
using UnityEngine;
using UnityEngine.UI;
using System;
namespace Game
{
    public class Window_Start : WindowBase
    {
        private int m_SelectIndex;

        public Image m_SoundBtnImage;
        public Sprite[] m_SoundBtnSprites;

        private void Start()
        {

        }

        public override void Init(Game.WindowName Name)
        {
            base.Init(Name);
            // WindowManager calls Init only when it creates the instance, so the music starts once
            // and not on every reopen.
            SoundManager.Instance.PlayBGM(SoundName.bgm);
        }

        void Awake()
        {

        }

        public override void Open()
        {
            base.Open();
            // The sprite is refreshed on each open because the sound setting may have changed
            // while the window was hidden.
            if (DataManager.IsOpenSound)
            {
                m_SoundBtnImage.sprite = m_SoundBtnSprites[0];
            }
            else
            {
                m_SoundBtnImage.sprite = m_SoundBtnSprites[1];
            }
        }
        public void Btn_MissionClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Select>(WindowName.Window_Select);
        }
        public void Btn_StoreClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            
        }
        public void Btn_SoundClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The toggle flips the flag, the sprite and the music together, and saves the choice
            // under the "Sound" key as 1 (on) or 0 (off).
            if (DataManager.IsOpenSound)
            {
                DataManager.IsOpenSound = false;
                m_SoundBtnImage.sprite = m_SoundBtnSprites[1];
                SoundManager.Instance.PauseBGM();
                PlayerPrefs.SetInt("Sound", 0);
            }
            else
            {
                DataManager.IsOpenSound = true;
                m_SoundBtnImage.sprite = m_SoundBtnSprites[0];
                SoundManager.Instance.PlayBGM();
                PlayerPrefs.SetInt("Sound", 1);
            }

        }
        
        public void Btn_OpenGift()
        {
            SoundManager.Instance.PlayButtonEffect();
            // The callback is assigned before the request so that the SDK's reply reaches this
            // window. Each click reassigns it.
            ASCSDKInterface.Instance.OnGetGiftInfo = OnGetGiftInfo;
            ASCSDKInterface.Instance.ExchangeGift("0");
        }

        private void OnGetGiftInfo(int propNumber,string msg,string type)
        {       
            // A positive count means success and is added to the gold total. A gift of type
            // "Unlock" also sets the same BuyItem flag that a store purchase sets.
            if (propNumber > 0)
            {
                DataManager.Gold += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！", true);
                if (type == "Unlock")
                {
                    DataManager.SaveSetting("BuyItem", "1");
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

        [System.Serializable]

        public class GiftInfo
        {
            public bool result;
            public int coins;
        }
    }
}
