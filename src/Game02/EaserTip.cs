/*
 * On completion, shows and hides configured image sets and turns raycast targeting on or off for
 * two other sets, which changes which images receive pointer input afterwards. Pointer presses
 * reach the base handler only once the "PCM5UseDecontaminate" operation has been saved, so the
 * interaction stays inert until then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
	public class EaserTip : UIDETB
	{

        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;

        public override void Complete()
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
        }

     
        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData data)
        {

            if (GameDataManager.GetOpreationData("PCM5UseDecontaminate"))
            {
                base.OnPointerDown(data);
            }
        }

    }
}
