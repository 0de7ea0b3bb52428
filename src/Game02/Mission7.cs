/*
 * Sets up the mission scene. On load it shows the common window and bag, but until BGmag.GoRoom
 * has saved "GoRoom" it shows the intro pop m_Pop with the bag and prompt hidden. Init plays the
 * illustration the first time and an interstitial ad on later runs. OverIllustration runs as the
 * illustration's completion action: it records that the illustration was seen, opens the pop,
 * starts chat "200" and shows an ad.
 */
using UnityEngine;
using DG.Tweening;

namespace Game02
{
    public class Mission7 : MissionBase
    {
        [HideInInspector]
        public GameObject m_Pop;
        [HideInInspector]
        public GameObject m_missionCanvasObject;
        [HideInInspector]
        public UnityEngine.UI.Image[] m_KeyHandgrip;
        [HideInInspector]
        public UnityEngine.UI.Image[] m_Boltdriver;
        [HideInInspector]
        public Window_Illustration m_IllustrationObject;
        [HideInInspector]
        public UnityEngine.UI.Image[] m_IllustrationImage;
        [HideInInspector]
        public UnityEngine.UI.Text BlackImageText;
        [HideInInspector]
        public UnityEngine.UI.Image m_blackImage;
        [HideInInspector]
        public UnityEngine.UI.Text m_IllustrationText;
        [HideInInspector]
        public GameObject m_IllustrationBg;
        [HideInInspector]
        public UnityEngine.UI.Image m_BlackImage;

        private Sequence m_illustationSeq;
        //播放一组图片的间隔时间 这个只是速度
        private float m_dramaSpeed = 0.15f;

        private void Awake()
        {
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            common.gameObject.SetActive(true);
            common.ShowPrompt();
            bag.gameObject.SetActive(true);
            // BGmag.Start also hides the prompt and bag, so the climb begins with both hidden.
            if (!GameDataManager.GetOpreationData("GoRoom"))
            {
                m_Pop.SetActive(true);
                common.HidePrompt();
                common.gameObject.SetActive(true);              
                bag.gameObject.SetActive(false);
            }
        }

        public override void Init(MissionName Name)
        {
            base.Init(Name);
            // This quid flag is saved only in OverIllustration. If that completion step never ran,
            // the illustration plays again on the next Init.
            if (!GameDataManager.GetQuidData("PCM7PlayIllustration"))
            {
                PlayIllustration();
            }
            else
            {
                //播放插顾广告
                AdManager.Instance.ShowInterstitialAd();
            }
            
        }

        public void Btn_Next()
        {
            GameManager.Instance.GoTo(7, true);
        }

        private void PlayIllustration()
        {
            m_IllustrationObject.Open();
            // OverIllustration is registered right after Open as the action to run when the
            // illustration completes.
            m_IllustrationObject.SetCompleteAction(OverIllustration);

        }

        public void OverIllustration()
        {
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            common.HidePrompt();
            common.gameObject.SetActive(true);
            m_BlackImage.gameObject.SetActive(false);

            GameDataManager.SaveQuidData("PCM7PlayIllustration");
            // The pop opens here even when "GoRoom" was saved earlier.
            m_Pop.SetActive(true);
            Window_Chat.ChargeStartChat("200", true);
            //播放插顾广告
            AdManager.Instance.ShowInterstitialAd();
        }
    }
}
