/*
 * Abstract base for lock puzzles shown as bag pops. Init reads the saved flag for m_OpreationName:
 * if it is set, OpenInit puts the UI straight into its unlocked look, otherwise CloseInit wires
 * each trigger button to Btn_TriggerClick with its index. Subclasses override Btn_TriggerClick to
 * judge input and call LockOpen once the lock is solved. LockOpen saves the operation names,
 * removes listed bag items, switches the image, text and object lists to their unlocked state,
 * then optionally shows a tip, starts a chat and schedules closing the pop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 所有使用到锁机关的基类
    /// </summary>
    public abstract class LockBase : BagPopBase
    {
        /// <summary>
        /// 打开该锁需获取的操作名
        /// 从该锁打开后，GameDataManager.GetOpreationData(name)等于true
        /// </summary>
        public string m_OpreationName;
        //是否在锁被打开后执行Close
        public bool m_CompleteClose;
        /// <summary>
        /// 锁打开后背包删除道具名
        /// </summary>
        public string[] m_DeleteItemNames;
        //被点击的按钮
        public Image[] m_Triggers;
        //硬图隐藏（没有解锁之前的界面）
        public Image[] m_HideImages;
        /// <summary>
        /// Images whose raycastTarget is turned off once the lock is open.
        /// </summary>
        public Image[] m_RayCastFalseImages;
        //硬图显示（解锁之后的界面）
        public Image[] m_ShowImages;
        /// <summary>
        /// Images whose raycastTarget is turned on once the lock is open.
        /// </summary>
        public Image[] m_RayCastTrueImages;
        /// <summary>
        /// Switched with InVisiable in both OpenInit and LockOpen.
        /// </summary>
        public Image[] m_InVisiableImages;
        /// <summary>
        /// Switched with Visiable in both OpenInit and LockOpen.
        /// </summary>
        public Image[] m_VisiableImages;
        public Text[] m_showTexts;
        public Text[] m_hideTexts;

        /// <summary>
        /// Set true by both OpenInit and LockOpen; this class never clears it.
        /// </summary>
        internal bool m_LockOpend;
        /// <summary>
        /// When non-empty, LockOpen passes this id to Window_Chat.ChargeStartChat.
        /// </summary>
        public string m_DramaTextId;

        /// <summary>
        /// Only values greater than zero play a sound in LockOpen.
        /// </summary>
        public SoundName m_soundName;
        protected LockBase() : base()
        {

        }

        /// <summary>
        /// Deactivated on unlock, both from saved state and after solving.
        /// </summary>
        public GameObject[] m_hideObject;
        /// <summary>
        /// Activated on unlock, both from saved state and after solving.
        /// </summary>
        public GameObject[] m_showObject;


        /// <summary>
        /// Extra operation names saved along with m_OpreationName in LockOpen; null or empty
        /// entries are skipped.
        /// </summary>
        public string[] m_OtherOpreationName;

        /// <summary>
        /// Delay in seconds before ClosePop, used only when m_CompleteClose is set.
        /// </summary>
        public float timeClose;
        /// <summary>
        /// Text id shown through UIRoot.ShowTop after unlocking; an empty value shows nothing.
        /// </summary>
        public string m_finishTip;

        public override void Init(params string[] itemName)
        {
            // The saved state picks the UI setup before base.Init records the item name and
            // initialises the operations.
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                OpenInit();
            }
            else
            {
                CloseInit();
            }
            base.Init(itemName);
        }

        /// <summary>
        /// 已经解锁状态下的初始化
        /// </summary>
        protected virtual void OpenInit()
        {
            // Same lists as LockOpen but with the immediate Visiable/InVisiable calls throughout,
            // so a reopened solved lock appears already unlocked.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].InVisiable();
            }

            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Visiable();
            }

            for (int i = 0; i < m_showTexts.Length; i++)
            {
                m_showTexts[i].Visiable();
            }

            for (int i = 0; i < m_hideTexts.Length; i++)
            {
                m_hideTexts[i].InVisiable();
            }

            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }

            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            for (int i = 0; i < m_hideObject.Length; i++)
            {
                m_hideObject[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < m_showObject.Length; i++)
            {
                m_showObject[i].gameObject.SetActive(true);
            }
            m_LockOpend = true;
        }

        /// <summary>
        /// 未解锁状态下的初始化
        /// </summary>
        protected virtual void CloseInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Copied so each listener captures its own index; capturing i would hand every
                // button the loop's final value.
                int _i = i;

                if (m_Triggers[i] == null)
                {
                    Debug.Log("Triggers == null");
                }

                if (m_Triggers[i].GetComponent<Button>() == null)
                {
                    Debug.Log("m_Triggers[i].GetComponent<Button>( == null");
                }

                // Clearing first keeps repeated Init calls from stacking duplicate click handlers
                // on the same button.
                m_Triggers[i].GetComponent<Button>().onClick.RemoveAllListeners();
                m_Triggers[i].GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        Btn_TriggerClick(_i);
                    });
            }
        }


        /// <summary>
        /// 解锁按钮执行后的处理
        /// </summary>
        protected virtual void LockOpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                Button btn = m_Triggers[i].GetComponent<Button>();
                // Copies the button's colours into a new block but sets disabledColor to white, so
                // turning interactable off does not tint the button; fields not copied, such as
                // fade duration, stay at their default zero.
                ColorBlock colorBlock = new ColorBlock();
                colorBlock.normalColor = btn.colors.normalColor;
                colorBlock.highlightedColor = btn.colors.highlightedColor;
                colorBlock.pressedColor = btn.colors.pressedColor;
                colorBlock.disabledColor = Color.white;
                colorBlock.colorMultiplier = btn.colors.colorMultiplier;
                btn.colors = colorBlock;
                m_Triggers[i].GetComponent<Button>().interactable = false;
            }
        }

        /// <summary>
        /// 解锁完成调用
        /// </summary>
        public virtual void LockOpen()
        {
            if (m_soundName > 0)
                SoundManager.Instance.PlayEffect(m_soundName);
            // Saved before any UI work, so the flag Init checks is recorded even if a later step
            // fails.
            GameDataManager.SaveOperationData(m_OpreationName);
            foreach (string other in m_OtherOpreationName)
            {
                if (!string.IsNullOrEmpty(other))
                {
                    GameDataManager.SaveOperationData(other);
                }
            }

            // Disables the trigger buttons before their raycast is turned off below.
            LockOpenInit();
            // The bag window is fetched once and used for every deletion.
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }

            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            for (int i = 0; i < m_HideImages.Length; i++)
            {
                // Unlike OpenInit, these four lists use Hide and Show; the lists that follow use
                // the same calls as OpenInit.
                m_HideImages[i].Hide();
            }

            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }

            for (int i = 0; i < m_showTexts.Length; i++)
            {
                m_showTexts[i].Show();
            }

            for (int i = 0; i < m_hideTexts.Length; i++)
            {
                m_hideTexts[i].Hide();
            }

            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }

            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }

            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            for (int i = 0; i < m_hideObject.Length; i++)
            {
                m_hideObject[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < m_showObject.Length; i++)
            {
                m_showObject[i].gameObject.SetActive(true);
            }
            m_LockOpend = true;

            if (!string.IsNullOrEmpty(m_finishTip))
            {
                UIRoot.Instance.ShowTop(m_finishTip);
            }

            if (!string.IsNullOrEmpty(m_DramaTextId))
            {
                Window_Chat.ChargeStartChat(m_DramaTextId, true);
            }

            // Without m_CompleteClose the pop stays open after solving; with it, ClosePop runs
            // after timeClose seconds.
            if (m_CompleteClose)
                CoroutineManager.Instance.DelayStart(timeClose, () => { MissionManager.Instance.ClosePop(); });

            // Hides the common window's skip and reset buttons once the lock is solved.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideResetBtn();

        }
        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void LockReset()
        {

        }
        /// <summary>
        /// Receives the index bound in CloseInit for the clicked trigger; empty here.
        /// </summary>
        public virtual void Btn_TriggerClick(int index)
        {

        }
    }
}
