/*
 * Table popup. Once PCM10FiredFeather is saved, Init reveals the secret as clickable and removes
 * the feather before the base setup. FeatherOver plays the button sound and shows top text 21008.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class TablePop : BagPopBase
    {
        public Image m_Secret;
        public Image m_Feather;
        public override void Init(params string[] paramter)
        {
            if (GameDataManager.GetOpreationData("PCM10FiredFeather"))
            {
                m_Secret.Show();
                m_Secret.raycastTarget = true;
                m_Feather.gameObject.SetActive(false);
            }
                base.Init(paramter);      
       

        }
        public void FeatherOver()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            UIRoot.Instance.ShowTop("21008");
        }
    }
}
