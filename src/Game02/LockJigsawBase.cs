/*
 * A jigsaw lock filled from the bag: Btn_SetPart places the selected bag item into the part its
 * name numbers. ChargeCorrect records the operation and opens the lock once every part reports
 * m_Complete.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class LockJigsawBase : LockBase
    {
        public JigsawPart[] m_Parts;
        public string m_PartName;
        public bool m_NeedSetAll;

        /// <summary>
        /// 装载
        /// </summary>
        protected Window_Bag m_Bag;

        public override void Init(params string[] paramter)
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].Init();
            }
            base.Init(paramter);
        }

        public void Btn_SetPart()
        {
            // The item name must start with m_PartName and the rest is read as a 1-based part
            // number, so with m_PartName "Piece" an item "Piece3" fills m_Parts[2]. int.Parse
            // throws if the rest is not a number.
            if (m_Bag.m_SelectedItem != null && m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith(m_PartName))
            {
                int index = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Replace(m_PartName,string.Empty))-1;
                // The save key joins "Set", the object name and the part's string form.
                GameDataManager.SaveOperationData("Set" + gameObject.name + m_Parts[index]);
                m_Bag.UseItem(true);
                m_Parts[index].m_Trigger.Show(true);
                // As the last sibling, the part draws above the other parts.
                m_Parts[index].m_trans.SetAsLastSibling();
            }
        }
        public void ChargeCorrect()
        {
            for (int i = 0; i < m_Parts.Length; i++)
            {
                if (!m_Parts[i].m_Complete)
                {
                    return;
                }
            }
            GameDataManager.SaveOperationData(m_OpreationName);
            LockOpen();
        }
    }
}
