/*
 * A Tower of Hanoi puzzle: each LockHaoiTowerInfo is a peg with a layout parent, the part numbers
 * it must hold (m_Key) and the parts it holds now (m_MyKey, whose last entry is the top).
 * CloseInit works out a world-space drop box around each peg. ChargeMove takes a part, finds the
 * peg box its position falls in, and moves the part there in both the list and the hierarchy. It
 * also passes clickability so that only each peg's top part accepts raycasts, and ChargeCorrect
 * then opens the lock when every peg matches its m_Key in order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace Game02
{
    [System.Serializable]
    public class LockHaoiTowerInfo
    {
        public RectTransform m_VerticalLayout;
        /// <summary>
        /// Indices into m_Parts, bottom first, compared with each held part's m_Key.
        /// </summary>
        public int[] m_Key;
        public List<HanoiTowerPart> m_MyKey;
        /// <summary>
        /// 触发位置
        /// </summary>
        internal Vector2 m_MaxPos;
        /// <summary>
        /// Lower-left corner of the drop box, filled in CloseInit.
        /// </summary>
        internal Vector2 m_MinPos;
    }
    /// <summary>
    /// 汉诺塔
    /// </summary>
    public class LockHanoiTowerBase : LockBase
    {
        public LockHaoiTowerInfo[] m_Infos;
        public HanoiTowerPart[] m_Parts;
        RectTransform m_Trans;

        protected override void OpenInit()
        {
         
            // Every part starts unclickable in the solved layout.
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].Init();
                m_Parts[i].m_Trigger.raycastTarget = false;
            }
            for (int i = 0; i < m_Infos.Length; i++)
            {
                var info = m_Infos[i];
                for(int j = 0; j < info.m_Key.Length; j++)
                {
                    // The parts named in m_Key are moved onto their solved peg, each on top of the
                    // one before, as ChargeMove stacks them.
                    m_Parts[info.m_Key[j]].m_trans.SetParent(info.m_VerticalLayout);
                    m_Parts[info.m_Key[j]].m_trans.SetAsFirstSibling();
                }
            }
            base.OpenInit();
        }
      
        protected override void CloseInit()
        {
            m_Trans = GetComponent<RectTransform>();
            var scale = UIRoot.Instance.transform.localScale;
            for (int i = 0; i < m_Infos.Length; i++)
            {
                var pos = (Vector2)m_Infos[i].m_VerticalLayout.position;
                // Half-extents of the box are half the layout's width and three quarters of its
                // height, scaled by UIRoot's localScale to world units. A 200 x 400 layout at
                // scale 0.01 gives half-extents (1, 3), so the box spans 2 wide and 6 tall around
                // the layout's position.
                var size = new Vector2(m_Infos[i].m_VerticalLayout.sizeDelta.x *scale.x * 0.5f, m_Infos[i].m_VerticalLayout.sizeDelta.y*scale.y * 0.75f);
                m_Infos[i].m_MinPos =pos-size;
                m_Infos[i].m_MaxPos =pos+size;
                for (int j = 0; j < m_Infos[i].m_MyKey.Count; j++)
                {
                    m_Infos[i].m_MyKey[j].Init();
                }
            }
            base.CloseInit();
        }
        /// <summary>
        /// 开锁
        /// </summary>
        public override void LockOpen()
        {
            // No part can be picked up once the tower is solved.
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].m_Trigger.raycastTarget = false;
            }
            base.LockOpen();
        }
        public void ChargeMove(HanoiTowerPart Item)
        {
            var pos =(Vector2)Item.m_trans.position;
            int position = -1;
            // Pegs must be ordered left to right: the loop stops at the first peg whose box starts
            // right of the part and keeps the last peg whose x range holds it.
            for (int i = 0; i < m_Infos.Length; i++)
            {
                if(pos.x<m_Infos[i].m_MinPos.x)
                {
                    break;
                }
                if (pos.x > m_Infos[i].m_MaxPos.x)
                {
                    continue;
                }
                position = i;
            }
            if(position==-1)
            {
                return;
            }
            // Outside the chosen peg's box vertically, the part is left out of the move and its
            // lists stay as they are.
            if (pos.y < m_Infos[position].m_MinPos.y||pos.y>m_Infos[position].m_MaxPos.y)
            {
                return;
            }
            int colIndex = Item.m_ColIndex;
            // Takes the part off its old peg and makes the part now on top there clickable.
            m_Infos[colIndex].m_MyKey.Remove(Item);
            if (m_Infos[colIndex].m_MyKey.Count > 0)
            {
                m_Infos[colIndex].m_MyKey[m_Infos[colIndex].m_MyKey.Count - 1].m_Trigger.raycastTarget = true;
            }
            m_Infos[position].m_MyKey.Add(Item);
            Item.m_ColIndex = position;
            Item.m_trans.SetParent(m_Infos[position].m_VerticalLayout);
            Item.m_trans.SetAsFirstSibling();
            // The part that was on top of the new peg is now covered and can no longer be clicked.
            if (m_Infos[position].m_MyKey.Count >= 2)
            {
                m_Infos[position].m_MyKey[m_Infos[position].m_MyKey.Count - 2].m_Trigger.raycastTarget = false;
            }
            ChargeCorrect();
        }
        public void ChargeCorrect()
        {
            for (int i = 0; i < m_Infos.Length; i++)
            {
                // Peg heights are checked first so the indexed comparison below stays in range.
                if (m_Infos[i].m_Key.Length != m_Infos[i].m_MyKey.Count)
                {
                    return;
                }
                for (int j = 0; j < m_Infos[i].m_Key.Length; j++)
                {
                    if (m_Infos[i].m_Key[j] != m_Infos[i].m_MyKey[j].m_Key)
                    {
                        return;
                    }
                }
            }
            LockOpen();
        }
    }
}
