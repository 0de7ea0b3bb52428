/*
 * On mission start, the illustration plays until its completion saves a flag, and later starts go
 * straight to the first chat. Either way an interstitial ad is shown, after the illustration
 * finishes or right after the chat starts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 任务13管理
    /// </summary>
    public class Mission13 : MissionBase
    {
        public Window_Illustration m_IllustrationObject;

        public override void Init(MissionName Name)
        {
            base.Init(Name);
            if (!GameDataManager.GetQuidData(QuidName.PlayPCM13Illustration))
            {
                PlayIllustration();
            }
            else
            {
                Window_Chat.ChargeStartChat(ChatName.PCM13_1, true);
                AdManager.Instance.ShowInterstitialAd();
            }
        }

        private void PlayIllustration()
        {
            m_IllustrationObject.Open();
            // The flag is saved only in this completion callback, so the illustration plays again
            // on every start until the callback has run.
            m_IllustrationObject.SetCompleteAction(IllustrationOver);
        }

        private void IllustrationOver()
        {
            GameDataManager.SaveQuidData(QuidName.PlayPCM13Illustration);
            AdManager.Instance.ShowInterstitialAd();
        }
    }
}
