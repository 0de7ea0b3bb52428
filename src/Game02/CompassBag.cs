/*
 * Bag popup that, on Init, takes an optional item name from its parameters, initializes each
 * operation and starts an endless compass wobble.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02 {
    public class CompassBag : BagPopBase
    {
        public Image m_compassImage;
        public override void Init(params string[] paramter)
        {
            base.Init(paramter);
            if (paramter.Length > 0)
            {
                m_BagItemName = paramter[0];
            }
            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }
            compassAnimation();
        }

        private void compassAnimation()
        {
            Sequence seq = DOTween.Sequence();
            // Each loop turns the compass to -30 degrees on z and back to 0, taking 0.3 seconds
            // each way.
            seq.Append(m_compassImage.transform.DOLocalRotate(new Vector3(0, 0, -30),0.3f));
            seq.Append(m_compassImage.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f));
            seq.SetLoops(-1);
           
        }

        
    }
}
