using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Red-line popup that opens while the videocamera is the selected bag item, or once it was
    /// used. Using it consumes the item.
    /// </summary>
    public class ShowRedLine : PopBase
    {
        public Image[] m_MyImageRaycastTrue;
        public Image m_MyTouchBut;

        /// <summary>
        /// Reopens automatically when the camera use was already saved, the camera being gone by
        /// then.
        /// </summary>
        private void Awake()
        {
            if (GameDataManager.GetOpreationData("PCM8UseVideocamera"))
            {
                Btn_Open();
            }
        }

        public override void Btn_Open()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (bag.IsSelect("M8Videocamera") || GameDataManager.GetOpreationData("PCM8UseVideocamera"))
            {
                base.Btn_Open();
                bag.DeleteItem("M8Videocamera");
                GameDataManager.SaveOperationData("PCM8UseVideocamera");
                // Once the camera is used, the listed images start receiving touches and the touch
                // button stops receiving them.
                for (int i = 0; i < m_MyImageRaycastTrue.Length; i++)
                {
                    m_MyImageRaycastTrue[i].raycastTarget = true;
                }
                Window_Chat.ChargeStartChat("218", true);
                m_MyTouchBut.raycastTarget = false;
            }
            else
            { 
                Window_Chat.ChargeStartChat("213", false);
            }
        }
    }
}
