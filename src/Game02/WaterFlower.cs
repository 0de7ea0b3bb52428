/*
 * Plays a three-frame watering animation, then applies the item's finishing changes. SmoothHandle
 * shows the frame at index and calls StopWatering every 0.8 s. Each call hides the current frame
 * and shows the next until three frames have played.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class WaterFlower : GetOrSetItem
    {
        [HideInInspector]
        public Image[] Watering1;
        [HideInInspector]
        public Image Paper02;

        private int index = 0;

        public override void SmoothHandle()
        {
            Watering1[index].Show();
            InvokeRepeating("StopWatering", 0.8f, 0.8f);
        }

        public void StopWatering()
        {
            Watering1[index].Hide();
            index++;
            // Timeline: frame 0 shows at 0 s, frame 1 at 0.8 s and frame 2 at 1.6 s. At 2.4 s
            // index reaches 3, the finish block runs, and CancelInvoke ends the repetition.
            if(index>=3)
            {
                for (int i = 0; i < m_HideImages.Length; i++)
                {
                    m_HideImages[i].Hide();
                }
                for (int i = 0; i < m_ShowImages.Length; i++)
                {
                    m_ShowImages[i].Show();
                }
                for (int i = 0; i < m_RayCastTrueImages.Length; i++)
                {
                    m_RayCastTrueImages[i].raycastTarget = true;
                }
                for (int i = 0; i < m_RayCastFalseImages.Length; i++)
                {
                    m_RayCastFalseImages[i].raycastTarget = false;
                }
                // Looks up a public method named m_OperationName on the current mission and calls
                // it with no arguments. If no such method exists, this step is skipped.
                System.Reflection.MethodInfo method = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);
                if (method != null)
                {
                    method.Invoke(MissionManager.Instance.m_MissionNow, null);
                }
                if (!string.IsNullOrEmpty(m_finishTextId))
                {
                    UIRoot.Instance.ShowTop(m_finishTextId);
                }
                Window_Chat.ChargeStartChat("202", true);
                CancelInvoke();
            }
            else
            {
                Watering1[index].Show();
            }
        }
    }
}
