/*
 * Lets the player drag a UI card inside a width by height box centred on its parent. Releasing the
 * card within m_excursion of m_targetPoint on both axes saves m_OperationName. Init snaps an
 * already finished card onto the target. After success or snapping, isMove stays false, so
 * OnBeginDrag never starts another drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game02
{
    public class M16CardMove : OperationBaseNew, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Image m_image;
        public float width;
        public float height;

        private bool dragging = false;

        /// <summary>
        /// 目标位置
        /// </summary>
        public Vector2 m_targetPoint;

        /// <summary>
        /// 偏移值
        /// </summary>
        public float m_excursion;

        private bool isMove = true;

        public override void Init()
        {
            // An m_Value of 1 marks a card that is already placed, so it goes straight to the
            // target and is locked.
            if (m_Value == 1)
            {
                RectTransform rt = base.transform as RectTransform;
                rt.anchoredPosition = m_targetPoint;
                isMove = false;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isMove) { return; }
            dragging = true;
        }

        public void OnDrag(PointerEventData eventData) 
        {
            if (!dragging) { return; }
            if (dragging)
            {
                Vector3 mousePos = Input.mousePosition;
                Vector3 mousePosLoc = Camera.main.ScreenToWorldPoint(mousePos);
                // The pointer goes from screen to world space through the main camera, then into
                // the parent's local space, so the box test below uses parent coordinates. Outside
                // the box the card simply keeps its last position.
                Vector3 transformPos = base.transform.parent.transform.InverseTransformPoint(mousePosLoc);
                RectTransform rt = base.transform as RectTransform;
                if (transformPos.x >= -width/2 && transformPos.x <= width/2 && transformPos.y >= -height/2 && transformPos.y <= height/2)
                {
                    rt.anchoredPosition = transformPos;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            dragging = false;
            // 操作完成
            RectTransform rt = base.transform as RectTransform;
            if (!isMove) { return; }
            else
            {            
                // Example: a target of (100, 50) with an excursion of 20 accepts x from 80 to 120
                // inclusive, but y only strictly between 30 and 70.
                if (rt.anchoredPosition.x <= m_targetPoint.x + m_excursion && rt.anchoredPosition.x >= m_targetPoint.x - m_excursion)
                {
                    if (rt.anchoredPosition.y < m_targetPoint.y + m_excursion && rt.anchoredPosition.y > m_targetPoint.y - m_excursion)
                    {
                        GameDataManager.SaveOperationData(m_OperationName);
                        isMove = false;
                    }
                }
            }
        }
    }
}
