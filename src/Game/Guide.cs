/*
 * A full-screen guide overlay. Init caches the overlay's material and finger image, sizes it to
 * the screen and hides it; InitClick then shows it with a shader-drawn hole centred on a target
 * point and an animated finger. Clicks inside the hole's radius are forwarded to an object
 * underneath, and for guide type 1 drags are forwarded to the first ScrollRect under the pointer,
 * with the end of the drag completing the step. Complete saves the step name in the running game's
 * data, hides the overlay and runs the finish callback. TipFinger shows a separate hint finger
 * without dimming the screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using Scrpts.Game01;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class Guide : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        public RectTransform m_FingerTrans;      //找到手指

        public RectTransform mPos;

        internal Image m_FingerImage;          //找到手指组件

        private RectTransform m_Trans;

        private Material m_Material;                      //找到背景面板材质

        public string m_OperationName;         //引导步骤名称

        /// <summary>
        /// Radius in the overlay's local units; ChargeEventIn accepts points no farther than this
        /// from m_TargetPos.
        /// </summary>
        private float m_TargetRadius = 100;//引导区域

        private System.Action m_FinishCallBack;            //引导完成回调

        /// <summary>
        /// Centre of the hole in the overlay's local coordinates, replaced by each InitClick.
        /// </summary>
        private Vector2 m_TargetPos = new Vector2(65, 0);

        internal Sequence m_Tweener;

        /// <summary>
        /// 1 turns on drag forwarding; any other value makes only clicks count.
        /// </summary>
        private int m_GuideType;

        /// <summary>
        /// Set in Awake, so the last Guide to wake is the one reached through Instance.
        /// </summary>
        public static Guide Instance;

        private string m_GuideName;

        /// <summary>
        /// Scroll view found when a drag begins and held until that drag ends.
        /// </summary>
        private ScrollRect m_Scroll;
        /// <summary>
        /// Hint finger used only by TipFinger and HideFinger, separate from m_FingerTrans.
        /// </summary>
        public RectTransform fingerInterval;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {

        }
        /// <summary>
        /// Must run before InitClick or TipFinger, which rely on m_Material, m_FingerImage and
        /// m_Trans cached here.
        /// </summary>
        public void Init()
        {
            Image BgImg = GetComponent<Image>();
            BgImg.enabled = true;
            // The _Center and _Silder properties of this material position and size the hole set
            // in InitClick.
            m_Material = GetComponent<Image>().material;  //引导背景负责显示与隐藏
            m_Trans = GetComponent<RectTransform>();
            m_FingerImage = m_FingerTrans.GetComponent<Image>();  //用图片组件
            // Covering the full screen lets the overlay catch input everywhere outside the hole.
            m_Trans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            gameObject.SetActive(false);
        }

        public void InitClick(Vector2 Pos, float Radius, string guideName, System.Action FinishCallBack = null, int GuideType = 0)
        {
            //如果是游戏2 需要向左偏移
            if (DataManager.GameType == (int)GameType.tegong)
            {
                // Example: Pos (200, 300) becomes (165, 300) for tegong, and the shifted point is
                // used for the hole, the hit test and the finger.
                Pos.x = Pos.x - 35;
            }
            fingerInterval.GetComponent<Image>().InVisiable();
            // Stops the finger tween of an earlier step before a new one starts.
            m_FingerTrans.DOKill();
            // As last sibling the overlay draws over its siblings and receives raycasts before
            // them.
            transform.SetAsLastSibling();
            m_OperationName = guideName;              // 设置引导步骤名称
            m_GuideName = guideName;
            m_TargetPos = Pos;
            m_TargetRadius = Radius;
            m_Material.SetVector("_Center", Pos);      // 设置点击范围
            // _Silder starts at 1136 and tweens to Radius over 0.5 s for the opening effect.
            m_Material.SetFloat("_Silder", 1136);               // 设置初始半径,用于显示的时候的渐变
            m_Material.DOFloat(Radius, "_Silder", 0.5f);

            m_GuideType = GuideType;
            m_FinishCallBack = FinishCallBack;
            // A hint finger may have turned the background off; a guide dims and blocks again.
            GetComponent<Image>().enabled = true;
            gameObject.SetActive(true);
            //手指动画
            Vector2 Pos1 = Pos + new Vector2(10, 10);
            m_FingerImage.color = Color.white;
            // The finger moves to Pos + (10, 10) in 0.5 s, then loops between there and Pos
            // without end until DOKill in Complete or the next InitClick.
            m_FingerTrans.DOAnchorPos(Pos1, 0.5f).OnComplete(() =>
            {
                m_FingerTrans.DOAnchorPos(Pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });
            Debug.Log("============" + guideName + "===============");
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks outside the radius stay on the overlay and reach nothing.
            if (ChargeEventIn(eventData.position))
            {
                PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drag handlers do nothing unless the step was started with GuideType 1.
            if (m_GuideType != 1) return;
            if (ChargeEventIn(eventData.position))
            {
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                // The first hit carrying a ScrollRect is used; if none is found the drag is
                // ignored and the step stays open.
                for (int i = 0, imax = results.Count; i < imax; ++i)
                {
                    m_Scroll = results[i].gameObject.GetComponent<ScrollRect>();
                    if (m_Scroll != null) break;
                }
                if (m_Scroll == null)
                    return;
                // Calling OnInitializePotentialDrag before OnBeginDrag follows the event system's
                // own order so the ScrollRect sets up its drag state.
                m_Scroll.OnInitializePotentialDrag(eventData);
                m_Scroll.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_GuideType != 1) return;
            if (m_Scroll != null)
            {
                m_Scroll.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_GuideType != 1) return;
            if (m_Scroll != null)
            {
                m_Scroll.OnEndDrag(eventData);
                // Cleared so later drag events do not reach this ScrollRect, and Complete runs
                // only for a drag that began inside the target.
                m_Scroll = null;
                Complete();
            }
        }

        /// <summary>
        /// 判断点击事件是否成功
        /// </summary>
        /// <param name="Pos"></param>
        /// <returns></returns>
        public bool ChargeEventIn(Vector2 Pos)
        {
            Vector2 nPos;
            // If the screen point cannot be mapped into the overlay, the click counts as outside.
            // Example: target (65, 0), radius 100: local (125, 80) is 100 away and passes, (126,
            // 80) is about 100.6 away and fails.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans, Pos, Camera.main, out nPos))
            {
                if (Vector2.Distance(nPos, m_TargetPos) > m_TargetRadius)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
        {
            // Raycasts again with the same pointer data to find what lies under the overlay.
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);

            if (DataManager.GameType == (int)GameType.tegong)
            {
                // Game 2 sends to the second hit, expecting the overlay to be the first; with
                // nothing under the overlay the click is dropped.
                if (results.Count < 2)
                    return;
                ExecuteEvents.Execute<T>(results[1].gameObject, data, function);
                Complete();
            }
            else
            {
                // The object the pointer raycast hit is skipped, and the event goes to the first
                // hit whose GuideStep lists the current guide name. Complete runs before the
                // event, so the finish callback fires before the target handles it; with no match
                // the click is dropped and the step stays open.
                GameObject pressParam = data.pointerCurrentRaycast.gameObject;
                for (int i = 0, imax = results.Count; i < imax; ++i)
                {
                    if (pressParam != results[i].gameObject)
                    {
                        GuideStep step = results[i].gameObject.GetComponent<GuideStep>();
                        if (step != null)
                        {
                            if (step.IsHaveStep(m_GuideName))
                            {
                                Complete();
                                ExecuteEvents.Execute<T>(results[i].gameObject, data, function);
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void Complete()
        {
            // Progress is saved in the running game's data; BelnoLor (type 3) reads its steps as purchase info.
            if (DataManager.GameType == (int)GameType.baixiaoquan)//游戏1时
            {
                Scrpts.Game01.GameDataManager.SaveOperationData(m_OperationName);     // 保存当前引导操作步骤进度
            }
            else if (DataManager.GameType == (int)GameType.tegong)
            {
                Game02.GameDataManager.SaveOperationData(m_OperationName);     // 保存当前引导操作步骤进度
            }
            else if (DataManager.GameType == (int)GameType.belnolor)
            {
                belnolor.GameDataManager.Instance.SavePurchaseInfo(m_OperationName);
            }

            // Tweens are killed and the overlay hidden before the callback runs, so a callback
            // that starts the next InitClick begins from a clean state.
            m_FingerTrans.DOKill();
            m_Tweener.Kill();
            gameObject.SetActive(false);

            if (m_FinishCallBack != null)
            {
                m_FinishCallBack();
            }
        }

        //手指提示位置
        public void TipFinger(Vector2 Pos)
        {
            // Does nothing until Init has cached m_FingerImage.
            if (m_FingerImage != null)
            {
                m_FingerImage.InVisiable();
                gameObject.SetActive(true);

                fingerInterval.anchoredPosition = Pos;

                // With its Image disabled the overlay neither dims the screen nor receives
                // raycasts, so input goes straight to the UI beneath.
                gameObject.GetComponent<Image>().enabled = false;

                fingerInterval.GetComponent<Image>().Show();

                //手指动画
                Vector2 Pos1 = Pos + new Vector2(10, 10);
                fingerInterval.DOAnchorPos(Pos1, 0.5f).OnComplete(() =>
                {
                    // 16 loops of 0.5 s each take about 8 s, after which HideFinger hides the
                    // hint.
                    fingerInterval.DOAnchorPos(Pos, 0.5f).SetLoops(16, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(HideFinger);
                });
            }
        }

        public void HideFinger()
        {
            fingerInterval.GetComponent<Image>().Hide();
        }
    }
}
