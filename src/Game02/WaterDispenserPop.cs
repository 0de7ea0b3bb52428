/*
 * Fills the water cup at the dispenser. With M11Watercup selected, a tap shows and consumes the
 * cup and starts the pour sound. After 0.3 s it fills CatchWater over one second, and 1.2 s later
 * it hides it, swaps the listed images, gives M11Cupfilledwithwater and saves PCM11FullWater. Init
 * reads that flag so the water spot ignores taps on later visits.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    public class WaterDispenserPop : BagPopBase
    {
        public Image[] m_ShowImage, m_HideImage, m_RaycastTrue, m_RaycastFalse;
		public Image m_MyCup;
        public Image CatchWater;

        private Window_Bag bag;
        public override void Init(params string[] paramter)
        {
            if (GameDataManager.GetOpreationData("PCM11FullWater"))
            {
                CatchWater.raycastTarget = false;
            }

            base.Init(paramter);
        }

    
         private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("21101");
            base.Btn_Open();
        }

        public void ICatchWater() 
        {
           
                // Without the cup selected, the tap does nothing, not even a chat line.
                if (bag.IsSelect("M11Watercup")) 
                {
                m_MyCup.Show();
                bag.DeleteItem("M11Watercup");
                SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                Invoke("ShowWater", 0.3f);
                }
            
        }

        void ShowWater() 
        {
            CatchWater.DOFillAmount(1, 1f);
            // 1.2 s exceeds the 1 s fill tween, so the fill finishes before HideWater runs. Both
            // steps are invoked by method name.
            Invoke("HideWater", 1.2f);
        }

        void HideWater()
        {
            CatchWater.Hide();
            NextDo();
            bag.GetItem(GameDataManager.GetItemInfo("M11Cupfilledwithwater"), true, true);
            if (!GameDataManager.GetOpreationData("PCM11FullWater"))
            {
                GameDataManager.SaveOperationData("PCM11FullWater");
            }
            
        }

        /// <summary>
        /// Applies the after-filling layout: the listed images are shown or hidden and their tap
        /// targets switched on or off.
        /// </summary>
        void NextDo() 
        {

            for (int i = 0; i < m_ShowImage.Length; i++)
            {
                m_ShowImage[i].Show();
            }

            for (int i = 0; i < m_HideImage.Length; i++)
            {
                m_HideImage[i].Hide();
            }

            for (int i = 0; i < m_RaycastTrue.Length; i++)
            {
                m_RaycastTrue[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RaycastFalse.Length; i++)
            {
                m_RaycastFalse[i].raycastTarget = false;
            }
        }
    }
}
