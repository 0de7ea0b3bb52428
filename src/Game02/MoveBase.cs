/*
 * Base for the four direction buttons. Pressing plays a click, darkens the button to black and
 * sets IsDown; releasing plays a click, restores white and clears IsDown. Subclasses move m_Magnet
 * in Update while IsDown holds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Game02
{
    public class MoveBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
    {
        public GameObject m_Magnet;
        public Image m_MyButton;
        protected bool IsDown;
        /// <summary>
        /// Units per second: holding a button for one full second moves the magnet 0.2 units along
        /// its direction.
        /// </summary>
        protected float m_Speed = 0.2f;
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyButton.color = Color.black;
            IsDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyButton.color = Color.white;
            IsDown = false;
        }
    }
}
