/*
 * Hold-to-move button that slides the magnet left each frame while pressed, at the speed MoveBase
 * defines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game02
{
    public class LeftButton : MoveBase
    {
        bool IsPointDown;
        void Update()
        {
            // Movement needs both the local flag and the inherited IsDown, which are set together
            // on press and cleared together on release.
            if (IsPointDown&IsDown)
            {
                m_Magnet.transform.Translate(Vector2.left * m_Speed * Time.deltaTime);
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
