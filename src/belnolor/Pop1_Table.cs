/*
 * Opens or closes a table drawer image by index each time its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
namespace belnolor
{
    public class Pop1_Table : PopBase
    {
        public Image[] m_TableImages;
        /// <summary>
        /// Holds each drawer's open state; with 8 entries, index must be 0 to 7 and also within
        /// m_TableImages.
        /// </summary>
        bool[] m_TableOpens = new bool[8];
        #region CallBack
        public void Btn_OpenTable(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_opendraw);
            if (m_TableOpens[index])
            {
                m_TableImages[index].InVisiable(false);
                m_TableOpens[index] = false;
            }
            else
            {
                m_TableImages[index].Visiable(true);
                m_TableOpens[index] = true;
            }
        }
        #endregion
    }
}
