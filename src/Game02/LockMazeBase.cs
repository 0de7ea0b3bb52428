/*
 * A maze lock: a marker moves over a grid of m_ColDount columns, one cell per click, only in the
 * directions its current cell's MazePointInfo allows. The lock opens when it reaches
 * m_FinishIndex. The marker's cell is saved as mission data on every step and read back in
 * CloseInit, so progress survives. With m_NeedToSet the marker must first be placed from the bag
 * through m_SetTrigger, and that placement is saved as operation data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Game02
{
    [System.Serializable]
    public class MazePointInfo
    {
         /// <summary>
         /// 四个方向
         /// </summary>
        public bool[] m_CanMove = new bool[4];
    }
    public class LockMazeBase : LockBase
    {
        public Image m_ItemImage;
        RectTransform m_ItemTrans;
        public MazePointInfo[] m_MazeInfos;
        public int m_ColDount;
        public int m_FinishIndex;
        int m_NowIndex;
        public Vector2 m_RegionPos;
        public Vector2 m_OffsetDis;
        public bool m_NeedToSet;
        public Image m_SetTrigger;
        public string m_SetItemName;
        public string m_SetFloatingTextId;
        Window_Bag m_Bag;
        protected override void CloseInit()
        {
            if (m_NeedToSet)
            {
                // If the marker was placed earlier, show it and disable the placement trigger;
                // otherwise wire the trigger to Btn_SetItem and fetch the bag it needs.
                if (GameDataManager.GetOpreationData(m_OpreationName +"SetItem"))
                {
                    m_SetTrigger.raycastTarget = false;
                    m_ItemImage.Visiable();
                }
                else
                {
                    m_SetTrigger.GetComponent<Button>().onClick.AddListener(()=> 
                    {
                        Btn_SetItem();
                    });
                    m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                }
            }
            // Saved cell, or 0 when nothing is saved.
            m_NowIndex = GameDataManager.GetMissionData(m_OpreationName+"Pos", 0);
            m_ItemTrans = m_ItemImage.rectTransform;
            int rowIndex = m_NowIndex / m_ColDount;
            int colIndex = m_NowIndex % m_ColDount;
            m_ItemTrans.anchoredPosition = new Vector2(colIndex * m_OffsetDis.x, -rowIndex * m_OffsetDis.y) + m_RegionPos;
            base.CloseInit();
        }
        protected override void OpenInit()
        {
            // Solved view: the marker is shown at the finish cell and the placement trigger is
            // disabled.
            m_SetTrigger.raycastTarget = false;
            int rowIndex = m_FinishIndex / m_ColDount;
            int colIndex = m_FinishIndex % m_ColDount;
            m_ItemImage.rectTransform.anchoredPosition = new Vector2(colIndex * m_OffsetDis.x, -rowIndex * m_OffsetDis.y) + m_RegionPos;
            m_ItemImage.Visiable();
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            int rowIndex = m_NowIndex / m_ColDount;
            int colIndex = m_NowIndex % m_ColDount;
            // The flags are the only limit on moves, so cells on the grid edge need their outward
            // flags false to keep the index inside the grid.
            if (m_MazeInfos[m_NowIndex].m_CanMove[index]==false)
            {
                return;
            }
            if(index == 0)
            {
                rowIndex--;
            }
            else if(index == 1)
            {
                rowIndex ++;
            }
            else if (index == 2)
            {
                colIndex--;
            }
            else if (index == 3)
            {
                colIndex ++;
            }
            // With m_ColDount 4, a move with index 3 from cell 5 (row 1, column 1) gives row 1,
            // column 2, cell 6.
            m_NowIndex = rowIndex * m_ColDount + colIndex;
            // Finishes any running step tween first so a quick second click starts from the
            // finished position.
            m_ItemTrans.DOComplete();
            m_ItemTrans.DOAnchorPos(new Vector2(colIndex * m_OffsetDis.x, -rowIndex * m_OffsetDis.y) + m_RegionPos, 0.1f);
            GameDataManager.SaveMissionData(m_OpreationName + "Pos", m_NowIndex.ToString());
            if (m_NowIndex == m_FinishIndex)
            {
                LockOpen();
            }
        }
        public void Btn_SetItem()
        {
            // Only the item named m_SetItemName is accepted; any other selection shows the
            // floating text when one is set.
            if (m_Bag.IsSelect(m_SetItemName))
            {
                GameDataManager.SaveOperationData(m_OpreationName + "SetItem");
                m_Bag.UseItem(true);
                m_ItemImage.Show();
                m_SetTrigger.raycastTarget = false;
            }
            else if(!string.IsNullOrEmpty(m_SetFloatingTextId))
            {
                UIRoot.Instance.ShowTop(m_SetFloatingTextId);
            }
        }
     
    }
}
