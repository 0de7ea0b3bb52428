/*
 * Runs the store window. Opening it hides the common window's taichi object and closing it shows
 * it again. Closing during a Mission7 fight also shows that fight's fail panel. A 24-hour discount
 * offer counted from install time is shown with a countdown and hidden for good once it runs out.
 */
namespace belnolor
{
    using Game;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_Store : WindowBase
    {
        internal string m_OrderId;
        internal int m_ProductIndex;
        public Text[] m_PriceTexts;
        public Text[] m_NumTexts;
        public Text m_TimeText;
        public GameObject m_DisProductGo;
        public GameObject m_FirsetProductGo;
        private int m_LeaveTime;

        public void Btn_Buy(int id)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }

        public override void Close()
        {
            base.Close();
            Window_Common window = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (window != null)
            {
                window.m_TaiChiGo.SetActive(true);
            }
            // Only a Mission7 that is in a fight shows its fail panel when the store closes.
            if ((MissionManager.Instance.m_MissionNow != null) && (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission7))
            {
                Mission7 mission = (Mission7) MissionManager.Instance.m_MissionNow;
                if (mission.m_IsFight)
                {
                    mission.m_PanelFight.ShowFaildPanel();
                }
            }
        }

        private void FixedUpdate()
        {
            if (this.m_DisProductGo.activeInHierarchy)
            {
                // Remaining seconds are the Init result minus realtimeSinceStartup, truncated to
                // an int. For example, 82800 − 100.7 = 82699.3 → 82699, shown as 22:58:19.
                int num = (int) (this.m_LeaveTime - Time.realtimeSinceStartup);
                if (num <= 0)
                {
                    // Marks the offer as expired so that later Init calls hide it straight away.
                    GameDataManager.Instance.DisProductOutOfData = true;
                    this.m_DisProductGo.SetActive(false);
                }
                else
                {
                    TimeSpan span = new TimeSpan(0, 0, 0, num);
                    this.m_TimeText.text = string.Format("{0:hh\\:mm\\:ss}", span);
                }
            }
        }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);
            if (GameDataManager.Instance.BuyFirsetProduct)
            {
                this.m_FirsetProductGo.SetActive(false);
            }
            if (GameDataManager.Instance.BuyDisProduct || GameDataManager.Instance.DisProductOutOfData)
            {
                this.m_DisProductGo.SetActive(false);
            }
            else
            {
                // Local seconds since 1970. Subtracting the saved install time and taking the
                // result from 86400 leaves the seconds left in the first day after install; an
                // install 3600 s ago gives 82800.
                long num = (long) (DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
                this.m_LeaveTime = 86400 - ((int) (num - GameDataManager.Instance.InstallTime));
            }
        }

        public override void Open()
        {
            base.Open();
            Window_Common window = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (window != null)
            {
                window.m_TaiChiGo.SetActive(false);
            }
        }
    }
}
