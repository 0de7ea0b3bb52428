/*
 * Using the key starts chat PCM18_2. Only when that chat finishes do base.SmoothHandle and the
 * ending illustration on m_mission18 run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    /// <summary>
    /// M18使用钥匙
    /// </summary>
    public class PCM18UseKey : GetOrSetItem
    {
        public Mission18 m_mission18;
        public override void SmoothHandle()
        {
            Window_Chat.ChargeStartChat("PCM18_2", false);
            Window_Chat.SetFinishCallBack(() =>
            {
                base.SmoothHandle();
                m_mission18.PlayIllustration();
            });
        }
    }
}
