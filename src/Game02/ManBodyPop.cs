/*
 * Bag popup for a body whose hand can be moved once. The moved state is saved under PCM11Moved and
 * restored by Init, and every move attempt ends with chat 274.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class ManBodyPop : BagPopBase
    {
        public Image ManBody;
        public Image ManBodyMoved;
        /// <summary>
        /// True only while the hand has not been moved. Init sets it from the saved flag before
        /// base.Init runs.
        /// </summary>
        bool m_IsFirstClick = false;
        public override void Init(params string[] paramter)
        {
            if (GameDataManager.GetOpreationData("PCM11Moved"))
            {
                ManBody.Hide();
                ManBodyMoved.Show();
                m_IsFirstClick = false;
            }
            else
            {
                m_IsFirstClick = true;
            }
            base.Init(paramter);
        }
        public override void Btn_Open()
        {
            base.Btn_Open();
            Window_Chat.ChargeStartChat("249", true);
        }
        public void IMoveManHand()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsFirstClick==false)
            {
                Window_Chat.ChargeStartChat("274", false);
                return;
            }
            // Swaps the images and saves the flag, so Init restores the moved state on the next
            // open.
            ManBody.Hide();
            ManBodyMoved.Show();
            GameDataManager.SaveOperationData("PCM11Moved");
            m_IsFirstClick = false;
            Window_Chat.ChargeStartChat("274", false);
        }
    }
}
