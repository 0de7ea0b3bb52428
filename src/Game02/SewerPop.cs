/*
 * Lock popup over a sewer with a box view inside. When PCM10OpenSewer is saved, Init shows the
 * opened sewer, makes the box clickable and removes the knife before the base setup runs. The box
 * view is hidden by OpenInit and Close and shown by MyBox along with top text 21006.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace Game02
{
    public class SewerPop : LockClickBase
    {
        public GameObject m_MyBox;
        public Image m_Sewer;
        public Image m_Sewer1;
        public Image m_BoxBut;
        public Image m_KnifeBut;
        public override void Init(params string[] itemName)
        {
            if (GameDataManager.GetOpreationData("PCM10OpenSewer") == true)
            {
                m_Sewer.Show();
                m_Sewer1.Hide();
                m_BoxBut.raycastTarget = true;
                m_KnifeBut.gameObject.SetActive(false);
            }
            base.Init(itemName);
        }
        protected override void OpenInit()
        {
            base.OpenInit();
            m_MyBox.SetActive(false);
        }
        public override void LockOpen()
        {
            base.LockOpen();
            
        }
        public void MyBox()
        {
            UIRoot.Instance.ShowTop("21006");
            m_MyBox.SetActive(true);
        }
        public override void Close()
        {
            // Hidden before the base close so the box view is not left up for the next open.
            m_MyBox.SetActive(false);
            base.Close();
        }
        public void OpenMyPan()
        {

        }
    }
}
