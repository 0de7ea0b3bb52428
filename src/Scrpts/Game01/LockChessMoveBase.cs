/*
 * Implements a sliding-piece grid lock on top of LockBase. Cells are numbered row by row with
 * m_ColCount columns. m_Key holds the solved layout and m_MyKey the current one: 0 is empty, -1 is
 * blocked, and a positive n means piece m_MoveTrans[n-1]. Clicking a cell's trigger slides its
 * piece into a neighbouring empty cell, and the lock opens once m_MyKey equals m_Key in every
 * cell.
 */
using DG.Tweening;
using UnityEngine;
using Scrpts.Game01;

namespace Scrpts.Game01
{
    public class LockChessMoveBase : LockBase
    {
        public RectTransform[] m_MoveTrans;
        //对齐信息
        public int m_ColCount;
        /// <summary>
        /// Anchored position of cell 0; each further column adds m_Distance.x and each further row
        /// subtracts m_Distance.y.
        /// </summary>
        public Vector2 m_RegionPos;
        public Vector2 m_Distance;
        //key-value的解答，-1为障碍，其他数值表示这个位置的图块索引。为空则为可移动位置
        public int[] m_Key;

        /// <summary>
        /// Current layout, changed in place by every move and compared cell by cell with m_Key,
        /// including its 0 and -1 entries.
        /// </summary>
        public int[] m_MyKey;

        protected override void OpenInit()
        {
            base.OpenInit();

            // Places each piece at its solved cell. For example, with 3 columns, m_Distance
            // (100,100) and m_RegionPos (0,0), index 5 gives row 1, col 2 and position (200,-100).
            for (int i = 0; i < m_Key.Length; i++)
            {
                if (m_Key[i] == -1 || m_Key[i] == 0) continue;

                int row = i / m_ColCount;
                int col = i % m_ColCount;

                m_MoveTrans[m_Key[i] - 1].anchoredPosition = new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos;
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            // Clicks on empty or blocked cells do nothing; the trigger index equals the cell index
            // because CloseInit binds trigger i to i.
            if (m_MyKey[index] == 0 || m_MyKey[index] == -1) return;

            int row = index / m_ColCount, col = index % m_ColCount;
            int NewIndex = -1;
            #region//辅助，确定NewIndex的位置
            // Search order is same row first, then the row below (straight down, then diagonals),
            // then the row above. A hit in the row above overwrites one found below, and edge
            // columns skip the diagonal that would leave the grid.
            if (col == 0)
            {
                if (m_MyKey[(index + 1)] == 0)
                    NewIndex = (index + 1);
                else
                {
                    int NextRow = (index + m_ColCount), LastRow = (index - m_ColCount);
                    //NextRow
                    if (NextRow < m_MyKey.Length)
                    {
                        if (m_MyKey[NextRow] == 0)
                            NewIndex = NextRow;
                        else if (m_MyKey[NextRow + 1] == 0)
                            NewIndex = NextRow + 1;
                    }
                    //LastRow
                    if (LastRow >= 0)
                    {
                        if (m_MyKey[LastRow] == 0)
                            NewIndex = LastRow;
                        else if (m_MyKey[LastRow + 1] == 0)
                            NewIndex = LastRow + 1;
                    }
                }
            }
            else if (col == m_ColCount - 1)
            {
                if (m_MyKey[(index - 1)] == 0)
                    NewIndex = (index - 1);
                else
                {
                    int NextRow = (index + m_ColCount), LastRow = (index - m_ColCount);
                    //NextRow
                    if (NextRow < m_MyKey.Length)
                    {
                        if (m_MyKey[NextRow] == 0)
                            NewIndex = NextRow;
                        else if (m_MyKey[NextRow - 1] == 0)
                            NewIndex = NextRow - 1;
                    }
                    //LastRow
                    if (LastRow >= 0)
                    {
                        if (m_MyKey[LastRow] == 0)
                            NewIndex = LastRow;
                        else if (m_MyKey[LastRow - 1] == 0)
                            NewIndex = LastRow - 1;
                    }
                }
            }
            else
            {
                if (m_MyKey[(index + 1)] == 0)
                    NewIndex = (index + 1);
                else if (m_MyKey[(index - 1)] == 0)
                    NewIndex = (index - 1);
                else
                {
                    int NextRow = (index + m_ColCount), LastRow = (index - m_ColCount);
                    //NextRow
                    if (NextRow < m_MyKey.Length)
                    {
                        if (m_MyKey[NextRow] == 0)
                            NewIndex = NextRow;
                        else if (m_MyKey[NextRow - 1] == 0)
                            NewIndex = NextRow - 1;
                        else if (m_MyKey[NextRow + 1] == 0)
                            NewIndex = NextRow + 1;
                    }
                    //LastRow
                    if (LastRow >= 0)
                    {
                        if (m_MyKey[LastRow] == 0)
                            NewIndex = LastRow;
                        else if (m_MyKey[LastRow - 1] == 0)
                            NewIndex = LastRow - 1;
                        else if (m_MyKey[LastRow + 1] == 0)
                            NewIndex = LastRow + 1;
                    }
                }
            }
            #endregion

            // No empty neighbour was found, so the piece stays where it is.
            if (NewIndex == -1) return;

            row = NewIndex / m_ColCount;
            col = NewIndex % m_ColCount;

            // The piece slides over 0.1 seconds while the arrays update at once, so the solved
            // check below runs before the animation ends.
            m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos, 0.1f);

            m_MyKey[NewIndex] = m_MyKey[index];
            m_MyKey[index] = 0;

            // Any mismatch leaves the lock closed; only an exact match with m_Key calls LockOpen.
            for (int i = 0; i < m_MyKey.Length; i++)
                if (m_MyKey[i] != m_Key[i]) return;

            LockOpen();
        }
    }

}
