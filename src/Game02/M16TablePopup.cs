/*
 * Popup for the billiard table that passes its Init parameters unchanged to BagPopBase and exposes
 * a method that plays the billiards sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class M16TablePopup : BagPopBase
    {
        public override void Init(params string[] paramter)
        {
            base.Init(paramter);
        }

        /// <summary>
        /// 台球打完
        /// </summary>
        public void BilliardsOver()
        {
        }

        /// <summary>
        ///台球声音
        /// </summary>
        public void PlaySound()
        {
            SoundManager.Instance.PlayEffect(SoundName.pc_billiards);
        }
    }
}
