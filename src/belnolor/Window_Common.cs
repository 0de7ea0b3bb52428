/*
 * Runs the always-present overlay: looping decorative tweens, a tap effect, the gold counter, the
 * mission name banner, a fading black screen with title image or typed caption, short floating
 * messages, and the buttons that toggle the tips, store and map windows. Init builds the tweens
 * paused and kept alive, Open resumes them by target and Close pauses them. Gold updates arrive
 * through a notification subscribed in Start and removed in OnDestroy. Other code reaches the
 * window through WindowManager or the static GetWindow helper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using Game;

namespace belnolor
{
    public class Window_Common : WindowBase
    {
        public Image m_ScreenImage;
        public Image m_MissionNameBg;
        public Image m_LaternLight;
        public Image m_MapTrigger;
        public Image m_TitleImage;
        public Image m_ChangeMail;

        public Text m_TitleText;
        public Text m_MissionNameText;
        public Text m_FloatingText;
        public Text m_GoldText;

        public RectTransform m_BackTrans;
        public RectTransform m_ShadowTrans;
        public RectTransform m_TaiChiTrans;
        public RectTransform m_LaternTrans;
        RectTransform m_MissionNameTrans;
        public RectTransform m_ClickEffectTrans;
        RectTransform m_FloatingTrans;

        public GameObject m_TaiChiGo;
        public GameObject m_FloatingGo;

        Sequence m_ClickTweener;

        public Image[] m_Laterns;

        #region Lucky
        public GameObject m_LuckyObj;
        public Text m_LuckyTime;
        #endregion

        /// <summary>
        /// fingerTimer is not read or written by any method here.
        /// </summary>
        float fingerTimer;

        void Start()
        {
            // RefGold is registered for the gold refresh notification so the counter updates while
            // the window exists. OnDestroy removes every observer this object registered.
            NotificationCenter.Instance.addObserver(RefGold, this, NotificationName.RefreshGlod);

            m_LuckyTime.SetActive(false);
        }

        void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        public override void Init(WindowManager manager, WindowName name)
        {
            base.Init(manager, name);

            m_MissionNameTrans = m_MissionNameBg.rectTransform;
            m_FloatingTrans = m_FloatingText.rectTransform;

            // Each loop is built with infinite loops, kept alive and paused. That way the DOPlay
            // calls on these targets in Open resume them and the DOPause calls in Close freeze
            // them, without creating new tweens.
            m_LaternLight.DOFade(0, 1.0f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            m_BackTrans.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetEase(Ease.Linear).Pause();
            m_ShadowTrans.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetEase(Ease.Linear).Pause();
            m_TaiChiTrans.DORotate(new Vector3(0, 0, 360), 8, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetEase(Ease.Linear).Pause();
            m_LaternTrans.DORotate(new Vector3(0, 0, 2.5f), 2.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).SetEase(Ease.Linear).Pause();
            // The effect starts at zero scale, and the sequence is completed at once to its end
            // state: full scale and faded out. So nothing is visible until a tap restarts it.
            m_ClickEffectTrans.localScale = Vector3.zero;
            m_ClickTweener = DOTween.Sequence()
                .Insert(0, m_ClickEffectTrans.DOScale(Vector3.one, 0.5f))
                .Insert(0, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.5f))
                .SetAutoKill(false);
            m_ClickTweener.Complete();
            m_ScreenImage.SetActive(true);
            // The screen fade is completed immediately, so the overlay starts cleared. Later
            // rewinding it returns to its starting alpha, playing it backwards fades toward that
            // alpha, and restarting it fades out again.
            m_ScreenImage.DOFade(0, 1f).SetAutoKill(false).Complete();

            if (UIRoot.Instance.m_MatchHeight)
            {
                m_ScreenImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            }
        }

        public override void Open()
        {
            base.Open();
            m_ShadowTrans.DOPlay();
            m_BackTrans.DOPlay();
            m_TaiChiTrans.DOPlay();
            m_LaternTrans.DOPlay();
            m_LaternLight.DOPlay();
            RefreshGold();

            // A saved CloseChange flag keeps the mail icon off. Otherwise the icon is shown with
            // its punch loop from chapter index 5 on. Below 5 with the flag unset, the enabled
            // state is left as it was.
            if(GameDataManager.Instance.CloseChange)
            {
                m_ChangeMail.enabled = false;
            }
            else if(GameDataManager.Instance.ChapterIndex >= 5)
            {
                m_ChangeMail.enabled = true;
                // The loop of an earlier Open is put back and dropped first, so one loop runs.
                m_ChangeMail.rectTransform.DORewind();
                m_ChangeMail.rectTransform.DOKill();
                m_ChangeMail.rectTransform.DOPunchRotation(new Vector3(0, 0, 10), 1, 7).SetLoops(-1, LoopType.Yoyo);

            }
         

        }

        public override void Close()
        {
            base.Close();
            m_ShadowTrans.DOPause();
            m_BackTrans.DOPause();
            m_TaiChiTrans.DOPause();
            m_LaternTrans.DOPause();
            m_LaternLight.DOPause();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ShowClickEffect();
            }

            #region Lucky
            // Once the lucky count is positive, the lucky timer text is hidden if it is still
            // showing.
            if (Game.DataManager.LuckyCount > 0)
            {
                if(m_LuckyTime.gameObject.activeInHierarchy)
                {
                    m_LuckyTime.gameObject.SetActive(false);
                }
            }
            #endregion
        }

        public void ShowClickEffect()
        {
            // The tap position is raycast against the UI. Any graphic hit stops the effect, so it
            // only plays on taps over empty space.
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
            if (results.Count > 0)
            {
                return;
            }
            // The effect is moved to the tap's world position on the main camera, then restarted
            // from zero scale and full alpha.
            m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_ClickTweener.Restart(true);
        }

        public void RefreshName()
        {
            RefreshLanguageText();
            // The banner is shown only from chapter index 4 on. The map trigger accepts clicks
            // only while the banner is shown.
            if (GameDataManager.Instance.ChapterIndex >= 4)
            {
                m_MissionNameBg.Visiable();
                m_MissionNameText.Visiable();
                m_MapTrigger.raycastTarget = true;
            }
            else
            {
                m_MissionNameBg.InVisiable();
                m_MissionNameText.InVisiable();
                m_MapTrigger.raycastTarget = false;
            }
        }

        void RefGold(object obj)
        {
            RefreshGold();
        }

        public void RefreshGold()
        {
            m_GoldText.text = GameDataManager.Instance.GoldCount.ToString();
        }


        public void RefreshLanguageText()
        {
            // The text id uses integer division, so two consecutive mission values share one name.
            // For example, mission value 5 gives 5 / 2 = 2, which reads id MainRoom + 2, the same
            // id as value 4. The background is then sized to the text's preferred width plus 100
            // and its preferred height.
            m_MissionNameText.text = LanguageManager.Instance.GetText(((int)MissionManager.Instance.m_MissionNow.m_MissionName / 2 + (int)TextID.MainRoom).ToString());
            m_MissionNameTrans.sizeDelta = new Vector2(m_MissionNameText.preferredWidth + 100, m_MissionNameText.preferredHeight);
        }
        public void ShowMissionName(bool rightNow = false)
        {
            // Both branches make the map trigger clickable. They differ only in whether the banner
            // and text use the Visiable or the Show helper.
            if(rightNow)
            {
                m_MissionNameBg.Visiable();
                m_MissionNameText.Visiable();
                m_MapTrigger.raycastTarget = true;
            }
            else
            {
                m_MissionNameBg.Show();
                m_MissionNameText.Show();
                m_MapTrigger.raycastTarget = true;
            }
        }

       public void HideMissionName(bool rightNow = false)
        {
            // Both branches stop the map trigger from taking clicks. They differ only in whether
            // InVisiable or Hide is used on the banner and text.
            if(rightNow)
            {
                m_MissionNameBg.InVisiable();
                m_MissionNameText.InVisiable();
                m_MapTrigger.raycastTarget = false;
            }
            else
            {
                m_MissionNameBg.Hide();
                m_MissionNameText.Hide();
                m_MapTrigger.raycastTarget = false;
            }
        }

        public void ShowBlackScreen(bool rightNow = true)
        {
            // The screen blocks clicks and drops the title image. rightNow jumps the fade to its
            // start, while otherwise the fade plays backwards from where it is.
            m_ScreenImage.raycastTarget = true;
            m_TitleImage.enabled = false;
            if (rightNow)
            {
                m_ScreenImage.DORewind(true);
            }
            else
            {
                m_ScreenImage.DOPlayBackwards();
            }
        }
        public void ShowBlackScreen(SpriteTextId ID)
        {
            // Any running screen fade is paused and snapped to its start before the title image is
            // shown. The image is set fully transparent at its native size and then fades in over
            // 1 second.
            m_ScreenImage.DOPause();
            m_ScreenImage.raycastTarget = true;
            m_ScreenImage.DORewind(true);
            m_TitleImage.SetSpriteText(ID);
            m_TitleImage.SetNativeSize();
            m_TitleImage.color = new Color(1, 1, 1, 0);
            m_TitleImage.enabled = true;
            m_TitleImage.DOFade(1, 1f);
        }
        public void ShowBlackScreen(string ID,Action FinishCallBack)
        {
            m_ScreenImage.DOPause();
            m_ScreenImage.raycastTarget = true;
            m_ScreenImage.DORewind(true);

            var Str = LanguageManager.Instance.GetText(ID);
                // The full string is assigned first only so the caption can be sized to an
                // 800-wide box with the right height. The text is then cleared and typed back in
                // at 0.1 s per character, so 30 characters take 3 s. FinishCallBack runs when the
                // typing completes.
                m_TitleText.text = Str;
                m_TitleText.rectTransform.sizeDelta = new Vector2(800, m_TitleText.preferredHeight);
                m_TitleText.color = Color.white;
                m_TitleText.text = string.Empty;
                m_TitleText.enabled = true;
                m_TitleText.DOText(Str, Str.Length*0.1f).OnComplete(()=> { FinishCallBack(); });
        }
        public void HideBlackScreen(bool rightNow = false)
        {
            // The screen stops blocking clicks at once in both branches, even while the animated
            // fade is still running.
            m_ScreenImage.raycastTarget = false;
            if (rightNow)
            {
                // Immediate hide jumps the fade to its transparent end and drops the captions.
                m_ScreenImage.DOComplete();
                m_TitleImage.enabled = m_TitleText.enabled = false;
            }
            else
            {
                // Animated hide replays the fade from opaque to clear while the captions fade out
                // alongside.
                m_ScreenImage.DORestart(true);
                m_TitleImage.DOFade(0, 1f);
                m_TitleText.DOFade(0, 1f);
            }
        }

        public void ShowTop(string text)
        {
            // Any pending hide is cancelled before the new text shows, so each message gets its
            // own full 2 seconds and an earlier timer cannot hide it early.
            CoroutineManager.Instance.RemoveCoroutine("DelayCloseFloating");
            m_FloatingText.text = text;
            m_FloatingGo.SetActive(true);
            CoroutineManager.Instance.AddCoroutine("DelayCloseFloating", DelayCloseFloating());

        }
        public void ShowFloatingText(string textId)
        {
            // This follows the same restart of the 2-second hide as ShowTop, but the text is
            // looked up by id.
            CoroutineManager.Instance.RemoveCoroutine("DelayCloseFloating");
                m_FloatingText.text = LanguageManager.Instance.GetText(textId);
                m_FloatingGo.SetActive(true);
                CoroutineManager.Instance.AddCoroutine("DelayCloseFloating", DelayCloseFloating());
        }

        public void Btn_ShowTip()
        {
            // While the end-time flag is set, the button does nothing. An open store takes
            // priority and is closed. Otherwise the tips window is toggled.
            if (GameDataManager.Instance.m_IsEndTime)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            var StoreWindow = Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store1);
            if (StoreWindow != null && StoreWindow.gameObject.activeInHierarchy == true)
            {
                StoreWindow.Close();
            }
            else
            {
                var Tip = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
                if (Tip != null && Tip.gameObject.activeInHierarchy == true)
                {
                    Tip.Close();
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
                }
            }
        }
        public void Btn_ShowCloseConfirm()
        {
            if (GameDataManager.Instance.m_IsEndTime)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            // The settings window is opened first, then told to show its settings view.
            var SettingPanel = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
            SettingPanel.OpenSettting();
        }

        public void Btn_ShowMail()
        {


            // Unlike the other buttons, this one has no end-time check. ShowChange is called after
            // OpenWindow because the dialog's Open clears its callbacks.
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            var CWPanel = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            CWPanel.ShowChange();

        }

        public void Btn_OpenMap()
        {
            if (GameDataManager.Instance.m_IsEndTime)
            {
                return;
            }
            // The map toggle is ignored while the tips window or the store is showing, and also
            // while the end-time flag is set.
            var Tip = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (Tip != null && Tip.gameObject.activeInHierarchy == true)
            {
                return;
            }

            var StoreWindow = Game.WindowManager.Instance.GetWindow<Game.Window_Store>(Game.WindowName.Window_Store1);
            if (StoreWindow != null && StoreWindow.gameObject.activeInHierarchy == true)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            var map = WindowManager.Instance.GetWindow<Window_Map>(WindowName.Window_Map);
            if (map == null || !map.gameObject.activeInHierarchy)
                WindowManager.Instance.OpenWindow<Window_Map>(WindowName.Window_Map);
            else
                map.Close();
        }

        IEnumerator DelayCloseFloating()
        {
            yield return new WaitForSeconds(2f);
            m_FloatingGo.SetActive(false);
        }

      
        /// <summary>
        /// Type 0 loads the uiLantern sprite pair, and any other value loads the uiLanternPurple
        /// pair. Both slots 0 and 1 of m_Laterns are written, so the array needs at least two
        /// images.
        /// </summary>
        public void ChangeLatern(int type)
        {
            if (type == 0)
            {
                Sprite Laterns0 = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures,"uiLantern1");
                Sprite Laterns1 = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, "uiLantern2");
                this.m_Laterns[0].sprite = Laterns0;
                this.m_Laterns[1].sprite = Laterns1;
            }
            else
            {
                Sprite Laterns0 = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, "uiLanternPurple1");
                Sprite Laterns1 = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.belnolor_textures, "uiLanternPurple2");

                this.m_Laterns[0].sprite = Laterns0;
                this.m_Laterns[1].sprite = Laterns1;

            }
        }
        public static void ShowChangeLatern()//紫色灯笼
        {
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);

            if (common != null)
            {
                MissionName missionName = MissionManager.Instance.m_MissionNow.m_MissionName;
                // Missions 6 to 10 pass 2, which takes the non-zero branch of ChangeLatern. All
                // other missions pass 0. Nothing happens if the common window is not found.
                if(missionName == MissionName.Mission6 
                    || missionName==MissionName.Mission7 
                    || missionName==MissionName.Mission8 
                    || missionName==MissionName.Mission9 
                    || missionName==MissionName.Mission10)
                {
                    common.ChangeLatern(2);
                }
                else
                {
                    common.ChangeLatern(0);
                }
             
            }
        }

        public void Btn_OpenLucky()
        {
            Window_Lucky.OpenWindow(1);
        }

        public static Window_Common GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        }
    }
}
