using UnityEngine.UI;

namespace Scrpts.Game01
{
    /// <summary>
    /// The older hint window; Window_CW updates its gold count after spending and closes it on
    /// the way to the store.
    /// </summary>
    public class Window_Tips : WindowBase
    {
        public Text m_GoldCountText;

        public override void Open()
        {
            base.Open();
            m_GoldCountText.text = GameDataManager.Gold.ToString();
        }
    }
}
