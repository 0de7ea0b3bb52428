/*
 * Handles a board in a bag-item popup that reacts to the selfie stick with a mirror. Selecting
 * that item and tapping the board consumes it, reveals m_MyTouchBut and saves PCM12UseRightItem.
 * Any other tap only plays chat 262. Init reads the same flag, so a reloaded scene shows the
 * revealed button again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class BoardBg : BagPopBase 
    {

        private Window_Bag bag;
        public Image m_MyTouchBut;

        public override void Init(params string[] paramter)
        {
            if (GameDataManager.GetOpreationData("PCM12UseRightItem"))
            {
                m_MyTouchBut.raycastTarget = false;
                m_MyTouchBut.Show();
            }

            base.Init(paramter);
            
        }

        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void IClickBoard() 
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (bag.IsSelect("M12Selfiestickwithamirror")) 
            {
                bag.DeleteItem("M12Selfiestickwithamirror");
                m_MyTouchBut.raycastTarget = false;
                m_MyTouchBut.Show();
                // The flag is saved only once, and Init relies on it to restore the shown,
                // non-clickable button.
                if (!GameDataManager.GetOpreationData("PCM12UseRightItem"))
                {
                    GameDataManager.SaveOperationData("PCM12UseRightItem");
                }
                Window_Chat.ChargeStartChat("263", true);
            }
            else
            {
                Window_Chat.ChargeStartChat("262", true);
            }
        }



    }
}
