/*
 * Runs a sliding-piece grid puzzle. m_MyKey holds the current grid row by row, m_ColCount cells
 * wide: 0 is an empty cell, -1 a blocked cell, and a positive value the 1-based number of a piece
 * in m_MoveTrans. A click on a piece slides it into an empty cell, either beside it in its own row
 * or in the next or previous row (straight across or one column aside). It then tweens the piece
 * there, recolours every piece by whether it sits where m_Key wants it, and calls LockOpen once
 * the whole grid equals m_Key. CloseInit snapshots the starting grid into m_initKey before
 * LockReset, which needs that snapshot to restore it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class LockChessMoveBase : LockBase
    {
        /// <summary>
        /// 下标从左到右，从上到下，自动十字寻路，枚举之前进行刷新
        /// </summary>
        public RectTransform[] m_MoveTrans;
        /// <summary>
        /// Cells per grid row; a cell's index is row * m_ColCount + column, and the same formula is
        /// inverted with / and % everywhere below.
        /// </summary>
        public int m_ColCount;
        /// <summary>
        /// Anchored position of cell (row 0, column 0); a cell sits column * m_Distance.x along x
        /// and minus row * m_Distance.y along y from it.
        /// </summary>
        public Vector2 m_RegionPos;
        public Vector2 m_Distance;
        /// <summary>
        /// Solved grid, same layout and values as m_MyKey; every cell, including the 0 and -1 ones,
        /// must match for the lock to open.
        /// </summary>
        public int[] m_Key;
        public int[] m_MyKey;
        /// <summary>
        /// Copy of m_MyKey taken in CloseInit, read by LockReset to put the grid back.
        /// </summary>
        public int[] m_initKey;

        /// <summary>
        /// Places the pieces in a packed layout: the n-th entry of m_Key that is neither 0 nor -1
        /// puts m_MoveTrans[n] at column n % (m_ColCount - 1) + 1 and row n / (m_ColCount - 1), so
        /// column 0 is never used. With m_ColCount 4, n = 4 lands at column 2, row 1. m_MyKey is
        /// not changed here.
        /// </summary>
        protected override void OpenInit()
        {
            base.OpenInit();
            int perRow = m_ColCount - 1;
            int slot = 0;
            for (int i = 0; i < m_Key.Length; i++)
            {
                if(m_Key[i]==-1||m_Key[i]==0)
                {
                    continue;
                }
                int colIndex = slot % perRow + 1;
                int rowIndex = slot / perRow;
                m_MoveTrans[slot].anchoredPosition = new Vector2(colIndex * m_Distance.x, -rowIndex * m_Distance.y) + m_RegionPos;
                slot++;
            }
        }
        protected override void CloseInit()
        {
            base.CloseInit();
            // The snapshot must exist before LockReset below, which reads m_initKey.
            m_initKey = new int[m_MyKey.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_initKey[i] = m_MyKey[i];
            }
            LockReset();
        }
        public override void Btn_TriggerClick(int index)
        {
            // Empty and blocked cells have nothing to move.
            if (m_MyKey[index] == 0||m_MyKey[index]==-1)
            {
                return;
            }
            int rowIndex = index / m_ColCount;
            int colIndex = index % m_ColCount;
            // moveIndex stays -1 when no target is found. Same-row neighbours are tried first.
            // Only if none is empty does the search look at the next row (index + m_ColCount) and
            // then the previous row, and a hit in the previous row overwrites one from the next
            // row.
            int moveIndex = -1;
            // Column 0 and the last column only look inward, so no same-row check wraps into the
            // neighbouring row.
            if (colIndex == 0)
            {
                if (m_MyKey[index + 1] == 0)
                {
                    moveIndex = index + 1;
                }
                else
                {
                    // Worked case, m_ColCount 3, piece at 3 (row 1, column 0) with cell 4 full: up
                    // = 6 and down = 0. If 6 is full but 7 is empty, moveIndex becomes 7, yet if 0
                    // is empty the down check then sets it to 0.
                    int up = index + m_ColCount;
                    int down = index - m_ColCount;
                    if (up < m_MyKey.Length)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            moveIndex = up;
                        }
                        else if (m_MyKey[up + 1] == 0)
                        {
                            moveIndex = up + 1;
                        }
                    }
                    if (down >= 0)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            moveIndex = down;
                        }
                        else if (m_MyKey[down + 1] == 0)
                        {
                            moveIndex = down + 1;
                        }
                    }
                }
            }
            else if (colIndex == m_ColCount - 1)
            {
                if (m_MyKey[index - 1] == 0)
                {
                    moveIndex = index - 1;
                }
                else
                {
                    int up = index + m_ColCount;
                    int down = index - m_ColCount;
                    if (up < m_MyKey.Length)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            moveIndex = up;
                        }
                        else if (m_MyKey[up - 1] == 0)
                        {
                            moveIndex = up - 1;
                        }
                    }
                    if (down >= 0)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            moveIndex = down;
                        }
                        else if (m_MyKey[down - 1] == 0)
                        {
                            moveIndex = down - 1;
                        }
                    }
                }
            }
            else
            {
                // Middle columns try the right neighbour before the left one.
                if (m_MyKey[index + 1] == 0)
                {
                    moveIndex = index + 1;
                }
                else if (m_MyKey[index - 1] == 0)
                {
                    moveIndex = index - 1;
                }
                else
                {
                    int up = index + m_ColCount;
                    int down = index - m_ColCount;
                    if (up < m_MyKey.Length)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            moveIndex = up;
                        }
                        else if (m_MyKey[up - 1] == 0)
                        {
                            moveIndex = up - 1;
                        }
                        else if (m_MyKey[up + 1] == 0)
                        {
                            moveIndex = up + 1;
                        }
                    }
                    if (down >= 0)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            moveIndex = down;
                        }
                        else if (m_MyKey[down - 1] == 0)
                        {
                            moveIndex = down - 1;
                        }
                        else if (m_MyKey[down + 1] == 0)
                        {
                            moveIndex = down + 1;
                        }
                    }
                }
            }
            // No empty target was found, so the click does nothing.
            if(moveIndex==-1)
            {
                return;
            }
            // Row and column of the target cell; unlike OpenInit and LockReset, this places by the
            // cell's own column, column 0 included.
            rowIndex = moveIndex / m_ColCount;
            colIndex = moveIndex % m_ColCount;
            // The piece number stored in the cell picks its RectTransform (piece 1 is
            // m_MoveTrans[0]); the 0.1 s tween is still running while the grid values below are
            // already swapped.
            m_MoveTrans[m_MyKey[index]-1].DOAnchorPos(new Vector2(colIndex * m_Distance.x, -rowIndex * m_Distance.y) + m_RegionPos, 0.1f);
            m_MyKey[moveIndex] = m_MyKey[index];
            m_MyKey[index] = 0;
            // Pieces standing on their m_Key cell turn white and the others get the tint; empty
            // and blocked cells are skipped.
            for(int i = 0; i < m_MyKey.Length; i++)
            {
                if(m_MyKey[i]==m_Key[i]&&m_MyKey[i]>0)
                {
                    m_MoveTrans[m_MyKey[i]-1].GetComponent<Image>().color = Color.white;
                }
                else if (m_MyKey[i] > 0)
                {
                    m_MoveTrans[m_MyKey[i]-1].GetComponent<Image>().color = new Vector4(255f/255f, 134f / 255f, 120f / 255f,1);
                }
            }
            // Win check over the whole grid; any mismatch returns without opening.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
        public override void LockOpen()
        {
            // Snaps the pieces to the same packed layout OpenInit uses before the base open logic
            // runs.
            int perRow = m_ColCount - 1;
            int slot = 0;
            for (int i = 0; i < m_Key.Length; i++)
            {
                if (m_Key[i] == -1 || m_Key[i] == 0)
                {
                    continue;
                }
                int colIndex = slot % perRow + 1;
                int rowIndex = slot / perRow;
                m_MoveTrans[slot].anchoredPosition = new Vector2(colIndex * m_Distance.x, -rowIndex * m_Distance.y) + m_RegionPos;
                slot++;
            }
            base.LockOpen();
        }
        public override void LockReset()
        {
            // Restores m_MyKey from the snapshot and puts each piece, looked up by its own number
            // m_initKey[i] - 1, at the n-th packed slot, where n counts the placed pieces before
            // it.
            int perRow = m_ColCount - 1;
            int slot = 0;
            for (int i = 0; i < m_initKey.Length; i++)
            {
                m_MyKey[i] = m_initKey[i];
                if (m_initKey[i] == -1 || m_initKey[i] == 0)
                {
                    continue;
                }
                int colIndex = slot % perRow + 1;
                int rowIndex = slot / perRow;
                Debug.Log("i "+i+"rowIndex"+colIndex+"colIndex"+rowIndex+ "m_initKey[i]" + m_initKey[i]);
                m_MoveTrans[m_initKey[i]-1].anchoredPosition = new Vector2(colIndex * m_Distance.x, -rowIndex * m_Distance.y) + m_RegionPos;
                slot++;
            }
        }
    }
}
