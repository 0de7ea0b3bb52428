/*
 * Lock panel with a suitcase card overlay. ShowSuitcaseCard reveals the card, and both opening the
 * lock and closing the panel hide it before passing control to the base class. The empty button
 * starts chat "203", and GiveAdvice shows hint text "2706".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class TruckCaseLock:LockTextBase
    {
        [HideInInspector]
        public GameObject SuitcaseCard;
        [HideInInspector]
        public Image[] m_KeyHande;
        [HideInInspector]
        public Image[] m_Screwdirver;
        [HideInInspector]
        public Image m_KeyHandeBut;
        [HideInInspector]
        public Image m_ScrewdirverBut;
        [HideInInspector]
        public Image m_NullBut;
        [HideInInspector]
        private int index;
        Window_Bag bag;
        private void Awake()
        {
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public override void LockOpen()
        {
            // The card is hidden first so that it does not stay over the panel once the lock
            // opens. The OpenRefrigerator effect is played as the opening sound.
            SuitcaseCard.SetActive(false);
            SoundManager.Instance.PlayEffect(SoundName.OpenRefrigerator);
            base.LockOpen();
        }

        public void ShowSuitcaseCard()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            SuitcaseCard.SetActive(true);
        }

        public override void Close()
        {
            SuitcaseCard.SetActive(false);
            base.Close();
        }

        public void IClickNullBut()
        {
            Window_Chat.ChargeStartChat("203", true);
        }

        public void GiveAdvice()
        {
            UIRoot.Instance.ShowTop("2706");
        }
    }
}
