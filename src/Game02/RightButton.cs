/*
 * Hold-to-move button that slides the magnet right each frame while pressed, at the speed MoveBase
 * defines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game02
{
    public class RightButton : MoveBase
    {
        bool IsPointDown;

        void Update()
        {
            // The magnet moves only between this button's pointer-down and pointer-up, when both
            // flags are true.
            if (IsPointDown&IsDown)
            {
                m_Magnet.transform.Translate(Vector2.right * m_Speed * Time.deltaTime);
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
