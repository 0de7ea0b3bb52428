/*
 * Handles a click on a blood-sampling point that may require a selected bag item, then plays a
 * three-step syringe fade and hands out reward items. OnPointerClick checks the required selection
 * and may consume it, then runs SmoothHandle either at once or after m_DelayStart; in the delayed
 * case it first calls a mission hook. SmoothHandle blocks input, animates, grants items, saves the
 * operation and finally defers to the base handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{
    public class BlutabnahmeGetOrSetItem : GetOrSetItem
    {

        public Image m_syringeImage;
        public Image m_syringeImage2;
        public Image m_syringeImage3;

        public override void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // With no required item name, the click skips the selection check entirely.
            if (!string.IsNullOrEmpty(m_NeedItemName))
            {
                if (window_bag.IsSelect(m_NeedItemName))
                {
                    if (m_ItemDestroy == true)
                    {
                        window_bag.UseItem(m_ItemDestroy);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_FloatingTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FloatingTextId);
                    }
                    // A wrong or missing selection stops here, so nothing is consumed and no
                    // animation starts.
                    return;
                }
            }
            if (m_DelayStart > 0)
            {
                CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);
                // The mission hook named "Pre" plus the operation name runs now, while
                // SmoothHandle waits for the delay. It is invoked with no arguments, so it must be
                // parameterless, and a mission without it is skipped.
                System.Reflection.MethodInfo method = MissionManager.Instance.m_MissionNow.GetType().GetMethod("Pre" + m_OperationName);
                if (method != null)
                {
                    method.Invoke(MissionManager.Instance.m_MissionNow, null);
                }

            }
            else
            {
                SmoothHandle();
            }
        }

        public override void SmoothHandle()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                // Clicks on these images are turned off before the animation starts, so the point
                // cannot be triggered again mid-sequence.
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            Sequence s = DOTween.Sequence();
            s.Append(m_syringeImage.DOFade(1, 1f));
            s.Append(m_syringeImage2.DOFade(1, 1f));
            s.Append(m_syringeImage3.DOFade(1, 1f));
            // Runs only after all three one-second fades, about three seconds in; items are
            // granted and the operation saved before base.SmoothHandle runs.
            s.AppendCallback(() =>
            {
                for (int i = 0; i < m_GetItemName.Length; i++)
                {
                    bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
                }
                GameDataManager.SaveOperationData(m_OperationName);
                base.SmoothHandle();
            });
        }
    }
}
