/*
 * Runs the in-game HUD: the gold display, the skip and reset buttons, shortcuts to other windows
 * and a click effect. Update runs every frame. It plays a random music effect every 60 seconds,
 * counts down a 30-second guide finger hint, refreshes the gold text, starts the click effect on a
 * press outside any UI, and hides the lucky label once LuckyCount is positive. The finger
 * countdown pauses while GameDataManager.OtherOpen is true; the help, store and back buttons set
 * that flag, and closing the settings or store window clears it. Skipping goes through Window_CW,
 * which checks and deducts the gold.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    public class Window_Common : WindowBase
    {
        public Image m_SkipImage;
        public Image m_SkipNeedGold;
        public Text m_SkipText;
        public RectTransform m_ClickEffectTrans;
        /// <summary>
        /// Built once in Init and replayed by ShowClickEffect; auto-kill is off so the sequence
        /// survives finishing and can be restarted.
        /// </summary>
        private Sequence m_ClickTweener;
        private string m_MissionNameID;
        /// <summary>
        /// Null while the skip button is hidden, which makes Btn_Skip do nothing.
        /// </summary>
        private Action m_SkipCallBack;
        /// <summary>
        /// Gold cost shown on the skip button and passed on to the confirmation dialog.
        /// </summary>
        private int m_SkipNum;

        public Text m_GoldCount;
        public Image m_ResetImage;
        private Action m_ResetCallBack;

        /// <summary>
        /// Seconds left until the next random music effect.
        /// </summary>
        public float soundTimer = 60;
        /// <summary>
        /// Seconds of waiting before the guide finger hint appears.
        /// </summary>
        private float fingerTimer = 30;

        public Text m_LuckyTime;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // The sequence spins the effect one full turn over 0.5 s and, starting at 0.1 s,
            // shrinks it to zero and fades it out over 0.4 s.
            m_ClickTweener = DOTween.Sequence().Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear)).Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f)).Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f)).SetAutoKill(false);
            // Completing the sequence at once leaves the effect shrunk and transparent until the
            // first click.
            m_ClickTweener.Complete();

            m_LuckyTime.SetActive(false);
        }

        private void Update()
        {
            // The timer counts down only while positive; once it drops below zero a music effect
            // plays and the timer resets to 60.
            if(soundTimer > 0)
            {
                soundTimer -= Time.deltaTime;
            }

            if(soundTimer < 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.randomMusic);
                soundTimer = 60f;
            }

            // When HasGuide is set, no save has just happened and no other window is open, the
            // countdown runs. After 30 s the finger points at (400, 250) and the count starts
            // over.
            if (GameDataManager.GetSetttingData("HasGuide", false) && !GameDataManager.SaveTime && !GameDataManager.OtherOpen)
            {
                if (fingerTimer > 0)
                {
                    fingerTimer -= Time.deltaTime;
                }

                if(fingerTimer < 0)
                {
                    UIRoot.Instance.m_Guide.TipFinger(new Vector2(400, 250));
                    fingerTimer = 30;
                }
            }
            else if(GameDataManager.GetSetttingData("HasGuide", false) && GameDataManager.SaveTime)
            {
                // A save while HasGuide is set restarts the 30 s wait and clears the SaveTime
                // flag.
                fingerTimer = 30;
                GameDataManager.SaveTime = false;
            }

            // Gold is refreshed every frame, so changes made by other windows appear without an
            // explicit call.
            RefreshTotalGold();
            if (Input.GetMouseButtonDown(0))
            {
                ShowClickEffect();
            }

            // Once any lucky count exists, the lucky label is kept hidden; Init also starts it
            // hidden.
            if (Game.DataManager.LuckyCount > 0)
            {
                if (m_LuckyTime.gameObject.activeInHierarchy)
                {
                    m_LuckyTime.gameObject.SetActive(false);
                }
            }
        }

        public void ShowClickEffect()
        {
            
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> list = new List<RaycastResult>();
            // Any UI graphic under the pointer cancels the effect, so presses on buttons do not
            // show it.
            UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, list);
            if (list.Count > 0)
            {
                return;
            }
            m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Moves the effect to the pressed point in world space and replays the tween from its
            // start.
            m_ClickTweener.Restart();
        }

        public void RefreshTotalGold()
        {
            m_GoldCount.text = GameDataManager.Gold.ToString();
        }

        public void RefreshName(MissionBase Mission)
        {
            // Shifts the mission enum value by TextID.Mission1 (121). No MissionName has that
            // value, so ToString gives the number itself, the mission's text key.
            m_MissionNameID = ((MissionName)((int)Mission.m_MissionName + (int)TextID.Mission1)).ToString();
        }

        public void RefreshLanguageText()
        {
        }
        
        public void ShowSkipBtn(int SkipNum, Action SkipCallBack)
        {
            // Shows the skip label, the gold icon and the button image together; HideSkipBtn turns
            // the same set off.
            m_SkipText.enabled = m_SkipNeedGold.enabled = m_SkipImage.enabled = m_SkipText.enabled = true;
            m_SkipCallBack = SkipCallBack;
            m_SkipNum = SkipNum;
            m_SkipText.text = SkipNum.ToString();
                
        }
        public void ShowResetBtn(Action ResetCallBack)
        {
            m_ResetImage.enabled = true;
            // A stored callback is what lets Btn_Reset act; HideResetBtn clears it again.
            m_ResetCallBack = ResetCallBack;

        }
        public void HideResetBtn()
        {
            m_ResetImage.enabled = false;
            m_ResetCallBack = null;
        }
        public void HideSkipBtn()
        {
            m_SkipText.enabled = m_SkipNeedGold.enabled = m_SkipImage.enabled = m_SkipText.enabled = false;
            m_SkipCallBack = null;
        }

        public void Btn_Help()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);

            // Hides the finger and marks another window as open, which pauses the hint countdown
            // in Update.
            UIRoot.Instance.m_Guide.HideFinger();
            GameDataManager.OtherOpen = true;
        }

        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_SkipCallBack != null)
            {
                Window_CW Window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                // Gold is checked and spent only when the confirmation's yes button is pressed.
                Window.ShowSkipConfirm(m_SkipNum, m_SkipCallBack);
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
        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);

            UIRoot.Instance.m_Guide.HideFinger();
            GameDataManager.OtherOpen = true;
        }
        public void Btn_BackToStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Setting Window = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
            // Opens the settings window with its horizontal button row switched on.
            Window.m_HorizontalGo.SetActive(true);

            UIRoot.Instance.m_Guide.HideFinger();
            GameDataManager.OtherOpen = true;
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

        public void Btn_ShowLucky()
        {
            Window_Lucky.OpenWindow(2);
        }
    }
}
