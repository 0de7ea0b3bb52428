/*
 * Panel that initialises its operations after the base panel and plays the button sound on open
 * and close. When the ids are set, it shows the m_beginTextId tip after opening and starts the
 * m_closeDramaId chat after closing.
 */
using UnityEngine;

namespace Game02
{
    public class MissionPanelBase : PanelBase
	{
        public OperationBase[] m_Operations;
		public string m_beginTextId;
		public string m_closeDramaId;
		public string m_OpreationName;
        public override void Init()
        {
            base.Init();
            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }
        }
        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayEffect(SoundName.button);
			if (!string.IsNullOrEmpty(m_beginTextId))
            {
				UIRoot.Instance.ShowTop(m_beginTextId);
			}
		}
		public override void Close () 
		{
			base.Close ();
			SoundManager.Instance.PlayEffect(SoundName.button);
			if (!string.IsNullOrEmpty(m_closeDramaId))
            {
				Window_Chat.ChargeStartChat(m_closeDramaId);
			}
		}
    }
}
