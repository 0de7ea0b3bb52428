/*
 * Drives the in-mission overlay: the mission name, gold display, skip and reset buttons, a
 * one-second countdown, a tap effect, a sliding settings panel and several navigation buttons.
 * Mission code sets it up through Show and Hide methods that store skip, reset and timer-over
 * callbacks, which the button handlers or Update run later. Each frame, Update plays the tap
 * effect on mouse down and ticks the countdown while IsStartTimer is true. ShowTimer only displays
 * the timer; it counts only after StartTimer is called with NeedTime already true. The gold label
 * is refreshed by the RefreshGlod notification, registered in Awake and removed in OnDestroy.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System;

namespace Game02
{
    public class Window_Common : WindowBase
    {
        public Image m_SkipImage;
        public Image m_SkipBg;
        public Image m_SkipGoldBg;//金币背景（消耗金币处）
        public Text m_SkipCost;
        public Text m_MissionNameText;
        public Image m_ResetImage;
        public RectTransform m_ClickEffectTrans;
        public Image m_TimerImage;//游戏倒计时
        public Text m_TimerText;

        /// <summary>
        /// Reusable tap-effect sequence, built once in Init and restarted on each tap that
        /// qualifies.
        /// </summary>
        private Sequence m_ClickTweener;
        private string m_MissionNameID;

        private Action m_SkipCallBack;
        private Action m_ResetCallBack;
        private Action m_TimerOverCallBack;//时间到后回调函数

        /// <summary>
        /// Gold cost charged by Btn_Skip and shown in m_SkipCost.
        /// </summary>
        private int m_SkipNum;
        //m_Timer表示当前计时
        private int m_Timer;
        /// <summary>
        /// Whole-second value of Time.time at which the next countdown tick happens.
        /// </summary>
        private int nexttime;
        /// <summary>
        /// Countdown ticks run only while this is true; the help, settings and store buttons clear
        /// it.
        /// </summary>
        public bool IsStartTimer;
        /// <summary>
        /// Gate checked by both StartTimer and HideTimer.
        /// </summary>
        public bool NeedTime;

        public RectTransform m_SettingTransform;
        public Text m_goldText;
        public Button prompt;
        public GameObject LevelShow;
        public Text m_LuckyTime;
        /// <summary>
        /// Starts true, so the first InitSetring call collapses the panel.
        /// </summary>
        private bool isOpenSetting = true;



        private void Awake()
        {
            // Refreshes the gold text whenever the RefreshGlod notification is posted.
            NotificationCenter.Instance.addObserver( GoldRef , this, NotificationName.RefreshGlod);
            m_LuckyTime.SetActive(false);
        }
        private void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }
        private void GoldRef( object obj)
        {
            m_goldText.text = GameDataManager.Gold.ToString();
        }

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            //构造金币特效
            m_ClickTweener = DOTween.Sequence()
                .Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f))
                .Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f)).SetAutoKill(false);

            // The sequence spins once over 0.5 s while scaling to zero and fading out from 0.1 s
            // to 0.5 s. It is not auto-killed so that Restart can replay it, and completing it now
            // leaves the effect invisible until the first tap.
            m_ClickTweener.Complete();

            m_goldText.text = GameDataManager.Gold.ToString();
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ShowClickEffect();
            }
            // Ticks once per second. At Time.time 12.3, nexttime becomes 13; the first frame after
            // 13 takes one off m_Timer and sets nexttime to 14.
            if (IsStartTimer && nexttime < Time.time)
            {
                m_Timer -- ;
                nexttime = (int)Time.time + 1;
                UpdateTimer(m_Timer);
                // While counting continues, TimerOver is reached on every tick at or below zero,
                // but its callback runs only when the count is exactly 0.
                if(m_Timer<=0)
                {                   
                    TimerOver();
                }
            }
            //幸运礼包
            if( Game.DataManager.LuckyCount<=0)
            {
               
            }
            else if(m_LuckyTime.gameObject.activeInHierarchy)
            {
                m_LuckyTime.gameObject.SetActive(false);
            }
        }
        public void ShowClickEffect()
        {

            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            // Any UI graphic under the pointer suppresses the effect, so it appears only on taps
            // of empty space.
            UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
            if (results.Count > 0)
            {
                return;
            }
            // The effect is moved to the tap's world position through the main camera and replayed
            // from the start.
            m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_ClickTweener.Restart();
        }

        public void RefreshName(MissionBase Mission)
        {
            // The mission name's text ID is its enum value plus 3000; no MissionName member has
            // that value, so ToString gives the number, for example value 5 gives "3005".
            m_MissionNameID = ((MissionName)((int)Mission.m_MissionName + 3000)).ToString();
            m_MissionNameText.text = LanguageManager.Instance.GetText(m_MissionNameID);
        }

        public void RefreshLanguageText()
        {
            // Re-reads the stored ID so that a language switch updates the mission name.
            m_MissionNameText.text = LanguageManager.Instance.GetText(m_MissionNameID);
        }
        /// <summary>
        /// value is not read; the label always shows the current GameDataManager.Gold.
        /// </summary>
        public void updateGold(int value)
        {
            m_goldText.text = GameDataManager.Gold.ToString();
        }

       
        public void ShowResetBtn(Action ResetCallBack)
        {
            m_ResetImage.enabled = true;
            // Btn_Reset runs this callback; HideResetBtn clears it so the button does nothing.
            m_ResetCallBack = ResetCallBack;
        }

        public void HideResetBtn()
        {
            m_ResetImage.enabled = false;
            m_ResetCallBack = null;
        }

        public void ShowSkipBtn(int SkipNum,Action SkipCallBack)
        {
            // The four parts of the skip button are shown and hidden together.
            m_SkipImage.enabled = m_SkipGoldBg.enabled = m_SkipCost.enabled = m_SkipBg.enabled = true;
            m_SkipCallBack = SkipCallBack;
            m_SkipNum = SkipNum;
            m_SkipCost.text = SkipNum.ToString();
        }

        public void HideSkipBtn()
        {
            m_SkipImage.enabled = m_SkipGoldBg.enabled = m_SkipCost.enabled = m_SkipBg.enabled = false;
            m_SkipCallBack = null;
        }

        public void ShowTimer(int Time, Action TimeOverCallBack)
        {
            Debug.Log("显示计时器");
            // Only shows the timer and sets its count and callback; counting starts in StartTimer,
            // which requires NeedTime to be true.
            m_TimerImage.enabled = m_TimerText.enabled = true;
            m_TimerOverCallBack = TimeOverCallBack;
            m_Timer = Time;
        }
        public void UpdateTimer(int timer)
        {
            m_Timer = timer;
            // Sixty seconds or fewer shows the number in red: 61 appears white and 60 appears red.
            if (timer <= 60)
            {
                m_TimerText.text = "<color=white>Time：</color>" + "<color=red>" + timer.ToString() + "</color>";

            }
            else
            {
                 m_TimerText.text = "<color=white>Time：" + timer.ToString() + "</color>";
            }
        }
        public void HideTimer()
        {
            Debug.Log("停止计时");
            // Returns before hiding when NeedTime is false. Otherwise both flags are cleared, so
            // NeedTime must be set again before StartTimer will run.
            if (!NeedTime) return;
            Debug.Log("我隐藏了");
            m_TimerImage.enabled = m_TimerText.enabled = false;
            IsStartTimer = NeedTime = false;
        }

        public void TimerOver()
        {
            // The callback needs the count to be exactly 0.
            if(m_Timer == 0 && m_TimerOverCallBack != null)
            {
                m_TimerOverCallBack();
            }
        }
        public void StartTimer()
        {
            if (!NeedTime) return;
            Debug.Log("开始计时");
            // Resets the tick schedule to one whole second after now, so resuming after a pause
            // does not cause an instant tick.
            nexttime = (int)Time.time + 1;
            IsStartTimer = NeedTime = true;
        }
        public void Btn_Help()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            TipManager.showTip();
            // Pauses the countdown; StartTimer resumes it.
            IsStartTimer = false;
        }

        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_SkipCallBack != null)
            {

                // A cost equal to the balance is allowed, so 5 gold with a 5-gold skip leaves 0. A
                // shortage opens the gold dialog without deducting gold or skipping.
                if (GameDataManager.Gold < m_SkipNum)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>( WindowName.Window_CW).ShowGoldNotEnough();
                    return;
                }
                // Gold is taken before the skip callback runs.
                GameDataManager.Gold -= m_SkipNum;
                m_SkipCallBack();
            }
        }

        public void Btn_Reset()
        {

            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_ResetCallBack != null)
            {
                m_ResetCallBack();
            }
        }

        public void Btn_BackToStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
            IsStartTimer = false;
        }

        public void Btn_PanelClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePanel();
        }
        public void Btn_PopClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePop();
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
            IsStartTimer = false;
        }

        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToStart();
            Close();
            // A running countdown saves its remaining seconds under the M8Timer setting before it
            // is hidden.
            if(NeedTime && IsStartTimer)
            {              
                GameDataManager.SaveSetting("M8Timer", m_Timer.ToString());
                HideTimer();
            }
            //未完成通关之路时弹窗提示
            if (!GameDataManager.GetOpreationData("GoRoom") || !GameDataManager.GetOpreationData("M10OutAround") || !GameDataManager.GetOpreationData("IWin"))
            {
                // Shown while any of the GoRoom, M10OutAround or IWin operation flags is still
                // unset.
                Window_Common window = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                window.ShowPrompt();
            }

        }
        public void InitSetring()
        {
            // Collapses the panel instantly (duration 0) to the 52-wide state, but only when it is
            // open; otherwise nothing happens, not even the click sound.
            if (isOpenSetting)
            {
                isOpenSetting = false;
                m_SettingTransform.DOSizeDelta(new Vector2(52, m_SettingTransform.sizeDelta.y), 0);
                SoundManager.Instance.PlayEffect(SoundName.button);
            }
        }
        public void Btn_OpenSetting()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Toggles between 590 wide (open) and 52 wide (closed) over 0.5 s, keeping the height.
            if (!isOpenSetting)
            {
                isOpenSetting = true;
               m_SettingTransform.DOSizeDelta(new Vector2(590, m_SettingTransform.sizeDelta.y), 0.5f);
                
            }
            else
            {
                isOpenSetting = false;
                m_SettingTransform.DOSizeDelta(new Vector2(52, m_SettingTransform.sizeDelta.y), 0.5f);
                   
            }
        }
        public void HidePrompt()
        {
            prompt.gameObject.SetActive(false);
            LevelShow.gameObject.SetActive(false);
         }
        public void ShowPrompt()
        {
            prompt.gameObject.SetActive(true);
            LevelShow.gameObject.SetActive(true);
        }
        public void Btn_ShowLucky()
        {
            Window_Lucky.OpenWindow(2);   
        }
    }

}
