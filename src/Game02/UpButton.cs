/*
 * Hold-to-move button that pushes the magnet upward each frame while pressed, at the speed
 * MoveBase defines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game02
{
    public class UpButton : MoveBase 
    {
        bool IsPointerDown;

        void Update()
        {
            // The magnet moves only while this button is held, when both the local flag and the
            // inherited IsDown are true.
            if (IsPointerDown&IsDown)
            {
                m_Magnet.transform.Translate(Vector2.up * m_Speed*Time.deltaTime);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            IsPointerDown = true;
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            IsPointerDown = false;
            base.OnPointerUp(eventData);
        }
    }
}
