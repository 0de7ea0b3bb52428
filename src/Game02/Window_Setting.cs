using UnityEngine;

namespace Game02
{
    /// <summary>
    /// Back-to-start confirm of the mission HUD (Window_Common.Btn_BackToStart shows m_HorizontalGo).
    /// </summary>
    public class Window_Setting : WindowBase
    {
        // Row of the back-to-start confirm buttons
        public GameObject m_HorizontalGo;

        public void Btn_Home()
        {
            Close();
            // The HUD's home also keeps the Mission 8 timer
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).Btn_Home();
        }

        public override void Close()
        {
            base.Close();
            m_HorizontalGo.SetActive(false);
        }
    }
}
