/*
 * Gates the two wiring puzzles behind the cable. On first use, a selected M12Cable is consumed,
 * PCM12UseCable is saved and the red puzzle opens; without the cable, chat 264 plays. After that,
 * a tap opens the green puzzle once PCM12RedMgr is saved, and the red one otherwise. Init restores
 * the cable state and, from PCM12GreenMgr, the lit light.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class LightingPop : BagPopBase
    {

        private Window_Bag bag;
        public Image m_TouchBut, m_Light;
        public RedMgr m_red;
        public GreenMgr m_green;

        /// <summary>
        /// Cleared by Init when PCM12UseCable is saved, so the cable is asked for only once across
        /// visits.
        /// </summary>
        private bool IsFristOpen = true;
        public override void Init(params string[] paramter)
        {
            if (GameDataManager.GetOpreationData("PCM12UseCable"))
            {
                IsFristOpen = false;
            }

            if (GameDataManager.GetOpreationData("PCM12GreenMgr"))
            {
                m_TouchBut.raycastTarget = false;
                m_Light.Show();
            }
            base.Init(paramter);
        }

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void ShowFixed() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (IsFristOpen)
            {
                if (bag.IsSelect("M12Cable"))
                {
                // In each branch, ClosePop runs before Btn_Open, closing this popup before the
                // puzzle popup opens.
                MissionManager.Instance.ClosePop();
                m_red.Btn_Open();
                bag.DeleteItem("M12Cable");
                IsFristOpen = false;
                if (!GameDataManager.GetOpreationData("PCM12UseCable"))
                    {
                        GameDataManager.SaveOperationData("PCM12UseCable");
                    }
                }
                else
                {
                    Window_Chat.ChargeStartChat("264", true);
                }
            }
            else 
            {
                if (GameDataManager.GetOpreationData("PCM12RedMgr"))
                {
                MissionManager.Instance.ClosePop();
                m_green.Btn_Open();
                }
                else 
                {
                    MissionManager.Instance.ClosePop();
                    m_red.Btn_Open();
                }
            }
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
