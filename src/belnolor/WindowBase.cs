/*
 * Base for managed windows. Init stores the owning WindowManager and the window name, Open
 * activates the object and moves it to the last sibling so it draws on top, and Close deactivates
 * it. Btn_CloseWindow plays the button sound before closing.
 */
using UnityEngine;

namespace belnolor
{
	public class WindowBase : MonoBehaviour
	{
        public Depth m_Depth;

        public WindowName m_WindowName { get; private set; }

        protected WindowManager m_manager { get; private set; }

        public virtual void Init(WindowManager manager, WindowName name)
        {
            m_manager = manager;
            m_WindowName = name;
        }

        public virtual void Open()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);                
            }
            transform.SetAsLastSibling();
        }

        public virtual void Close()
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);                
            }
        }

        public void Btn_CloseWindow()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            Close();
        }
    }    
}
