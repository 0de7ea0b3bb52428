using UnityEngine;

namespace Scrpts.Game01
{
    /// <summary>
    /// Base of a pop-up. MissionManager parents it under UIRoot.m_PopPanel and opens and closes it;
    /// m_ShowFg asks for the pop frame behind it.
    /// </summary>
    public class PopBase : MonoBehaviour
    {
        public bool m_ShowFg = true;

        public virtual void Init(params string[] paramters)
        {
        }

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPop(this);
        }

        public virtual void Open()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            gameObject.SetActive(false);
        }
    }
}
