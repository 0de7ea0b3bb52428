/*
 * Data-only component holding a RectTransform and two arrays of point ids.
 */
using UnityEngine;

namespace Game02
{
    public class PointAroundMe : MonoBehaviour
    {
        public RectTransform m_MyPoint;
        public int[] m_MyAroundPointId;
        public int[] m_PointIdICanMove;
       
    }
}
