/*
 * Shows the computers text on open and, the first time the scroll view's vertical position drops
 * below 0.2, saves a one-off operation record.
 */
using UnityEngine.UI;

namespace Game02
{
    public class ComputersPanel : MissionPanelBase
    {
		public Text m_computersContet;

		private bool isRecorded = false;

		public override void Open()
		{
			base.Open();
			m_computersContet.text = LanguageManager.Instance.GetText("2400");
		}

		public void roll(ScrollRect sc)
        {
			if (sc.normalizedPosition.y < 0.2 && !isRecorded)
            {
				isRecorded = true;
				GameDataManager.SaveOperationData("PCM4LookComputers");
			}
		}
    }
}
