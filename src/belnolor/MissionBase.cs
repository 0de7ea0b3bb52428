/*
 * Base scene for one mission: Init stores the manager and name, finds or silently creates the chat
 * window, and initializes its pops and panels. Open brings the scene to the front, applies saved
 * chapter progress through InitOperation when the chapter has changed, and starts per-frame
 * ChargeChat polling. Close hides the scene and clears all panels and pops on UIRoot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    public class MissionBase : MonoBehaviour
    {
        public MissionName m_MissionName { get; protected set; }//当前章节

        [HideInInspector]
        public ChapterOperationDatas[] m_OperationDatas;//章节操作数据
        [HideInInspector]
        public ChapterLocks[] m_ChapterLocks; //章节锁
        public bool m_CloseDestroy;//不打开就销毁
        public PopBase[] m_Pops;//弹窗
        public PanelBase[] m_Panels;//面板序列
        protected int m_ChapterIndex;//章节

        public Window_Chat m_Chat { get; protected set; }//面板
        public Window_Common m_Common { get; protected set; }//界面信息
        public MissionManager m_manager { get; protected set; }//任务管理器
        internal bool m_ChargeChat; //是否页面处理
        //初始化加载
        public virtual void Init(MissionManager Manager, MissionName Name)
        {
            m_manager = Manager;//任务管理器
            m_MissionName = Name;//章节
            m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);//界面信息
            m_Chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);//窗口
            // Opening and then deactivating the chat window guarantees an instance exists while
            // keeping it hidden until it is used.
            if (m_Chat == null)
            {
                m_Chat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
                m_Chat.gameObject.SetActive(false);
            }
            for (int i = 0; i < m_Pops.Length; i++)//弹窗数量
                m_Pops[i].Init();
            for (int i = 0; i < m_Panels.Length; i++)
                m_Panels[i].Init();
        }
        //初始化操作
        public virtual void InitOperation()
        {
            // Only chapters not yet applied are initialized, capped by the data length: with
            // m_ChapterIndex 0 and a saved ChapterIndex of 2, chapters 0 and 1 get their locks and
            // operations applied, and the next call starts from 2. m_ChapterLocks needs an entry
            // for every index reached.
            for (int i = m_ChapterIndex; i < m_OperationDatas.Length && i < GameDataManager.Instance.ChapterIndex; i++)
            {
                for (int j = 0; j < m_ChapterLocks[i].m_Locks.Length; j++)
                {
                    m_ChapterLocks[i].m_Locks[j].Init();
                }
                for (int j = 0; j < m_OperationDatas[i].m_ChapterOperationDatas.Length; j++)
                    m_OperationDatas[i].m_ChapterOperationDatas[j].Init();
            }
            m_ChapterIndex = GameDataManager.Instance.ChapterIndex;
        }
        //打开加载
        public virtual void Open()
        {
            if (m_ChapterIndex != GameDataManager.Instance.ChapterIndex)//章节变化时重新初始化操作
                InitOperation();
            // As the last sibling, the scene draws above the others under the same parent.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(); //菜单
            m_ChargeChat = true; //页面判断
            Window_Common.ShowChangeLatern();
            AdManager.Instance.ShowInterstitialAd_WaitTime();
        }
        //关闭操作
        public virtual void Close()
        {
            gameObject.SetActive(false);
            UIRoot.Instance.CloseAllPanel();
            UIRoot.Instance.CloseAllPop();
        }
        //更新操作
        protected virtual void Update()
        {
            // Once Open sets the flag, the subclass's ChargeChat runs every frame for as long as
            // it stays true.
            if (m_ChargeChat) //页面判断
                ChargeChat();
        }
        //页面刷新
        public virtual void ChargeChat()
        {
        }
        //点击关闭页面
        public virtual void Btn_ClosePanel()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
            UIRoot.Instance.ClosePanel();
        }
        //进入关卡按钮
        public void Btn_GoToMission(int missionindex)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_foot);
            // The int from the button is cast straight to MissionName, so it must match an enum
            // value.
            GameManager.Instance.GoTo((MissionName)missionindex, true, null);
        }
    }
}
