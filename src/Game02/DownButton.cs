/*
 * Hold-to-move button that pushes the magnet downward every frame while pressed, using the press
 * state and speed it inherits from MoveBase.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game02
{
    public class DownButton : MoveBase 
    {
        bool IsPointDown;

        void Update()
        {
            // Both flags are set on press and cleared on release, so the magnet moves only while
            // the pointer is held on this button.
            if (IsPointDown&IsDown)
            {
                m_Magnet.transform.Translate(Vector2.down * m_Speed * Time.deltaTime);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            IsPointDown = true;
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            IsPointDown = false;
            base.OnPointerUp(eventData);
        }
    }
}
