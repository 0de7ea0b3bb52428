/*
 * The static showTip chooses which tip window to open. If GameDataManager reports any unlocked
 * tips, it opens the already-bought window. Otherwise it asks for the next tip's data and, when
 * there is some, opens the tips window with it.
 */
using UnityEngine;
namespace Game02 {
	public class TipManager : MonoBehaviour {
		private static TipManager m_Instance;
		public static TipManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = GameManager.Instance.gameObject.AddComponent<TipManager>();
				}
				return m_Instance;
			}
		}
		public static void showTip(){
			// A current mission is required here; with none open, m_MissionNow is null and this
			// line throws.
			int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
			TipsInfo[]  tipsInfoArr = GameDataManager.getMissionTipUnlock();

			if (tipsInfoArr.Length > 0) {
				Window_AlreadyBuyTip window_AlreadyBuyTip = WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip> (WindowName.Window_AlreadyBuyTip);
				Debug.Log ("windows" + window_AlreadyBuyTip.m_buyNextImage.gameObject.activeSelf);

				Debug.Log ("windows++" + window_AlreadyBuyTip.m_buyNextImage.gameObject.activeSelf);
			} else {
				TipsInfo tipNextData = GameDataManager.getMissionNextTipData ();

				// A null result means no tip window is opened.
				if (tipNextData != null) {
					Window_Tips window = WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
					window.setTipData (tipNextData);
				}

			}
		}
	}
}
