// Stand-in for the absent UIDETB erase/scratch UI plug-in (base of Game02.EaserTip); the plug-in is not available here.
// The pointer wipes the object's rect (cells of a grid, a brush round the pointer); once enough is
// wiped, Complete() runs once. Pointer positions are taken in the same space as transform.position.
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class UIDETB : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float m_BrushSize = 40f;
    public float m_CompletePercent = 0.8f;
    public int m_GridSize = 10;

    bool[] m_Wiped;
    int m_WipedCount;
    bool m_Erasing;
    bool m_Completed;

    // Share of the area wiped, 0..1.
    public float Progress
    {
        get { return m_Wiped == null ? 0f : (float)m_WipedCount / m_Wiped.Length; }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        m_Erasing = true;
        Erase(eventData.position);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (m_Erasing)
        {
            Erase(eventData.position);
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        m_Erasing = false;
    }

    // Called once when enough is wiped.
    public virtual void Complete()
    {
    }

    void Erase(Vector2 point)
    {
        if (m_Completed)
        {
            return;
        }
        if (m_Wiped == null)
        {
            m_Wiped = new bool[m_GridSize * m_GridSize];
        }
        RectTransform rt = GetComponent<RectTransform>();
        Vector2 size = rt != null ? rt.sizeDelta : Vector2.zero;
        if (size.x <= 0 || size.y <= 0)
        {
            size = new Vector2(100f, 100f);
        }
        Vector3 center = transform.position;
        for (int i = 0; i < m_GridSize; i++)
        {
            for (int j = 0; j < m_GridSize; j++)
            {
                float x = center.x - size.x / 2 + (i + 0.5f) * size.x / m_GridSize;
                float y = center.y - size.y / 2 + (j + 0.5f) * size.y / m_GridSize;
                float dx = x - point.x;
                float dy = y - point.y;
                int k = i * m_GridSize + j;
                if (!m_Wiped[k] && dx * dx + dy * dy <= m_BrushSize * m_BrushSize)
                {
                    m_Wiped[k] = true;
                    m_WipedCount++;
                }
            }
        }
        if (Progress >= m_CompletePercent)
        {
            m_Completed = true;
            m_Erasing = false;
            Complete();
        }
    }
}
