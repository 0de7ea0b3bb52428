/*
 * Fridge popup holding an egg and shredded beef. Each can be taken into the bag once, and a saved
 * flag remembers it. An item is shown only while the door is open and it has not been taken; each
 * is drawn by a pair of images toggled together. IsIGetAll makes NullBut clickable when the door
 * is open and both flags are saved, and ITouchNullBut then plays chat 278.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Refrigerator : BagPopBase
    {
        public Image m_MyEgg1;
        public Image m_MyBeef1;
        public Image m_MyEgg;
        public Image m_Beef;
        public Image m_OpenBut;
        public Image m_CloseBut;
        public Image RefrigeratorOpen;
        public Image RefrigeratorOpen1;
        public Image NullBut;
        bool IGetEgg = false;
        bool IGetBeef = false;
        bool IsRefrigeratorOpen = false;
        Window_Bag bag;
        public override void Init(params string[] paramter)
        {
            // base.Init runs first here, and the door is treated as closed afterwards. The
            // IsIGetAll call below therefore returns at once, and NullBut waits for IClickOpen.
            base.Init(paramter);
            if (GameDataManager.GetOpreationData("PCM10GetEgg") == true)
            {
                m_MyEgg.gameObject.SetActive(false);
                m_MyEgg1.gameObject.SetActive(false);
                IGetEgg = true;
            }
            if (GameDataManager.GetOpreationData("PCM10GetBeef") == true)
            {
                m_MyBeef1.gameObject.SetActive(false);
                m_Beef.gameObject.SetActive(false);
                IGetBeef = true;
            }
            IsRefrigeratorOpen = false;
            IsIGetAll();
        }
        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        public void IClickEgg()
        {
            // An item is taken only once; later clicks return before the sound plays or the bag
            // changes.
            if (IGetEgg == true)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            bag.GetItem(GameDataManager.GetItemInfo("M10Egg"),true,true);
            m_MyEgg.gameObject.SetActive(false);
            m_MyEgg1.gameObject.SetActive(false);
            IGetEgg = true;
            GameDataManager.SaveOperationData("PCM10GetEgg");
            IsIGetAll();
        }
        public void IClickBeef()
        {
            if (IGetBeef == true)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            bag.GetItem(GameDataManager.GetItemInfo("M10Beefshredded"), true, true);
            m_MyBeef1.gameObject.SetActive(false);
            m_Beef.gameObject.SetActive(false);
            IGetBeef = true;
            GameDataManager.SaveOperationData("PCM10GetBeef");
            IsIGetAll();
        }
        public void IClickOpen()
        {
            SoundManager.Instance.PlayEffect(SoundName.OpenRefrigerator);
            RefrigeratorOpen.gameObject.SetActive(true);
            RefrigeratorOpen1.gameObject.SetActive(true);
            // The open and close buttons swap raycast targets, so only the one that matches the
            // door's state responds.
            m_OpenBut.raycastTarget = false;
            m_CloseBut.raycastTarget = true;
            IsRefrigeratorOpen = true;
            if (IGetEgg == false)
            {
                m_MyEgg.gameObject.SetActive(true);
                m_MyEgg1.gameObject.SetActive(true);
            }
            if (IGetBeef == false)
            {
                m_Beef.gameObject.SetActive(true);
                m_MyBeef1.gameObject.SetActive(true);
            }
         
            // Checked again on opening, since both items may have been taken on an earlier visit.
            IsIGetAll();
        }
        public void IClickClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.CloseRefrigerator);
            RefrigeratorOpen.gameObject.SetActive(false);
            RefrigeratorOpen1.gameObject.SetActive(false);
            m_CloseBut.raycastTarget = false;
            m_OpenBut.raycastTarget = true;
            IsRefrigeratorOpen = false;
            if (IGetEgg == false)
            {
                m_MyEgg.gameObject.SetActive(false);
                m_MyEgg1.gameObject.SetActive(false);
            }
            if (IGetBeef == false)
            {
                m_Beef.gameObject.SetActive(false);
                m_MyBeef1.gameObject.SetActive(false);
            }
            // Closing turns NullBut off; reopening runs IsIGetAll again to decide.
            NullBut.raycastTarget = false;
        }
        /// <summary>
        /// Does nothing while the door is closed, and only ever switches NullBut on.
        /// </summary>
        public void IsIGetAll()
        {
            if (IsRefrigeratorOpen == false)
            {
                return;
            }
            if(GameDataManager.GetOpreationData("PCM10GetEgg")==true&&GameDataManager.GetOpreationData("PCM10GetBeef") == true)
            {
                NullBut.raycastTarget = true;
            }
        }
        public void ITouchNullBut()
        {
            if (IsRefrigeratorOpen == false)
            {
                return;
            }
            Window_Chat.ChargeStartChat("278", false);
        }
    }
}
