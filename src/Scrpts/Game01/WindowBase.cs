using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// Base of HuangCun's windows. WindowManager parents a window under UIRoot.m_WindowPanels[m_Depth],
    /// calls Init once and Open on every open.
    /// </summary>
    public class WindowBase : MonoBehaviour
    {
        // Window layer: index into UIRoot.m_WindowPanels
        public Depth m_Depth;

        public WindowName m_WindowName { get; private set; }

        public virtual void Init(WindowName Name)
        {
            m_WindowName = Name;
        }

        public virtual void Open()
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            // Keeps the window on top of its layer
            transform.SetAsLastSibling();
        }

        public virtual void Close()
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }

        public void Btn_CloseWindow()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
        }
    }
}
