/*
 * A lock solved by cutting: each trigger click with the "M5Tongs" bag item selected sets that slot
 * of m_MyKey to 1 and shows its break image. Once every slot equals m_Key, the lock opens and the
 * tongs are removed from the bag. Without the tongs selected, a click only shows a prompt.
 */
using UnityEngine.UI;

namespace Game02
{
    public class DistributionBoxPanel : LockBase
    {
		public int[] m_Key;

		private int[] m_MyKey;

		public Image[] m_breakImage;

		/// <summary>
		/// Shows a break image for each nonzero m_Key slot and hides the rest.
		/// </summary>
		protected override void OpenInit()
		{
			for (int i = 0; i < m_Key.Length; i++)
			{
				if (m_Key[i] == 0)
					m_breakImage[i].InVisiable();
				else
					m_breakImage[i].Visiable();
			}
			base.OpenInit();
		}

		public override void Open()
        {
			// Unless this lock's saved operation flag is set, this clears m_MyKey and hides every
			// break image.
			if (!GameDataManager.GetOpreationData(m_OpreationName))
			{
				for (int i = 0; i < m_MyKey.Length; i++)
				{
					m_MyKey[i] = 0;
					m_breakImage[i].InVisiable();
				}
			}
            base.Open();
        }

        protected override void CloseInit()
        {
			m_MyKey = new int[m_Key.Length];
			base.CloseInit();
        }


        public override void Btn_TriggerClick(int index)
        {
            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

			if(bag.IsSelect("M5Tongs"))
            {
                SoundManager.Instance.PlayEffect(SoundName.clipping);
                m_MyKey[index] = 1;
				m_breakImage[index].Show();
				for (int i = 0; i < m_MyKey.Length; i++)
				{
					if (m_MyKey[i] != m_Key[i])
					{
						return;
					}
				}

				LockOpen();

				WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M5Tongs");
			}
			else
            {
				UIRoot.Instance.ShowTop("2500");
            }
        }

	}
}
