/*
 * Text lock for the pencil case with a hint card. ShowPencilcaseCard shows the card, and opening,
 * unlocking and closing each hide it again, so none of those leave it showing. The remaining
 * handlers only show chat 268 or a top text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    public class PencilCaseLock : LockTextBase
    {
        public GameObject PencilcaseCard;

        protected override void OpenInit()
        {
            base.OpenInit();
            
            PencilcaseCard.SetActive(false);
        }

        public override void LockOpen()
        {
            // The card is hidden before the unlock sound plays and the base unlock runs.
            PencilcaseCard.SetActive(false);
            
            SoundManager.Instance.PlayEffect(SoundName.unlocking);
            base.LockOpen();
        }

        public void ShowPencilcaseCard()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            PencilcaseCard.SetActive(true);
        }

        public override void Close()
        {
            PencilcaseCard.SetActive(false);
            base.Close();
        }

        public void ITouchNullBox()
        {
            Window_Chat.ChargeStartChat("268", true);
        }

        public void IWantShowTip()
        {
            UIRoot.Instance.ShowTop("2803");
        }

        public void IClickWrongBut()
        {
            UIRoot.Instance.ShowTop("2807");
        }
    }
}
