/*
 * Plays a set of configured tweens as one sequence on click and rewinds it on the next click,
 * trading bag items as part of each run. GenerateSequence turns each AnimationInfo into a tween on
 * a single paused sequence, which Init builds and, if m_Value is already 1, jumps to the end.
 * Playing forward ends in CompleteTween, which grants m_GetItemNames, removes m_DeleteItemNames
 * and sets m_Value to 1. A click in state 1 undoes that trade at once, sets m_Value to 0 and plays
 * backwards until the rewind callback calls FlipTween. Clicks can require a selected item, which
 * is checked but not consumed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 动画种类
/// </summary>
public enum AnimType
{
    /// <summary>
    /// Tweens the anchored position toward the x and y of m_Value.
    /// </summary>
    Move,
    /// <summary>
    /// Shakes the rotation by m_Value with m_Vibrato shakes.
    /// </summary>
    PunchRotate,
    /// <summary>
    /// Rotates to the Euler angles in m_Value.
    /// </summary>
    Rotate,
    /// <summary>
    /// Jumps to the local position m_Value.
    /// </summary>
    Jump,
    /// <summary>
    /// Fades m_Image to the alpha in m_Value.z.
    /// </summary>
    Fade
}

namespace Game02
{
    /// <summary>
    /// 动画信息（位移，旋转）
    /// </summary>
    [System.Serializable]
    public class AnimationInfo
    {
        /// <summary>
        /// 动画种类
        /// </summary>
        public AnimType m_AnimType;
        /// <summary>
        /// 如果表现是透明变化那么用这个参数
        /// </summary>
        public Image m_Image;
        /// <summary>
        /// 需要移动的对象
        /// </summary>
        public RectTransform m_Trans;
        /// <summary>
        /// 动画提供的参数，可以是向量代表方向，可以是值
        /// </summary>
        public Vector3 m_Value;
        /// <summary>
        /// 表现延迟时间
        /// </summary>
        public float m_Delay;
        /// <summary>
        /// 表现的时间
        /// </summary>
        public float m_Time = 1;
        /// <summary>
        /// 抖动频率
        /// </summary>
        public int m_Vibrato = 10;
        /// <summary>
        /// 抖动保留值
        /// </summary>
        public int m_Randomness = 90;
        // 动画回调
        public EventTrigger m_CallBack; 

    }

    /// <summary>
    /// 操作动画
    /// </summary>
    public class OperationAnimaion : OperationBaseNew, IPointerClickHandler
    {
        /// <summary>
        /// 存放时间动画集合
        /// </summary>
        public AnimationInfo[] m_AnimInfos;
        /// <summary>
        /// true 表示可以回放的，false表示直接执行动画
        /// </summary>
        public bool m_CanRewind = false;

        /// <summary>
        /// 执行动画之前把图片改为显示状态
        /// </summary>
        [Tooltip("执行动画之前把图片改为显示状态")]
        public Image m_BeforeAinmationShow;

        /// <summary>
        /// 动画序列
        /// </summary>
        protected Sequence m_Tweener;

        /// <summary>
        /// 播放动画而已
        /// </summary>
        public override void Init()
        {
            // Base setup runs before the sequence is built; GenerateSequence must run before any
            // click because OnPointerClick uses m_Tweener directly.
            base.Init();
            GenerateSequence();
            if (m_Value == 1)
            {
                // If the completion callback fires here, CompleteTween finds m_Value already 1 and
                // grants nothing again.
                m_Tweener.Complete();
            }
        }

        /// <summary>
        /// 生成动画序列
        /// </summary>
        public virtual void GenerateSequence()
        {

            // Kept alive after finishing so it can be replayed in either direction, and paused so
            // it waits for a click.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                // Copies the loop index so each tween fires its own entry's callback.
                int index = i;
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:
                        // m_Value converts to a Vector2, so its z is ignored; each entry's tween
                        // invokes that entry's callback when one is set, then logs.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() => { if (m_AnimInfos[index].m_CallBack != null) { m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke(); } Debug.Log("Tweener Move OnComplete"); }));
                        break;
                    case AnimType.PunchRotate:
                        // Punch elasticity is fixed at 1.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1).OnComplete(() => { if (m_AnimInfos[index].m_CallBack != null) { m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke(); } Debug.Log("Tweener PunchRotate OnComplete"); }));
                        break;
                    case AnimType.Rotate:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() => { if (m_AnimInfos[index].m_CallBack != null) { m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke(); } Debug.Log("Tweener Rotate OnComplete"); }));
                        break;
                    case AnimType.Jump:
                        // Jump height is fixed at 50 with a single jump, and the target is a local
                        // position, not an anchored one.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(() => { if (m_AnimInfos[index].m_CallBack != null) { m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke(); } Debug.Log("Tweener Jump OnComplete"); }));
                        break;
                    case AnimType.Fade:
                        // Only m_Value.z is used, as the target alpha of m_Image rather than of
                        // m_Trans.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(() => { if (m_AnimInfos[index].m_CallBack != null) { m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke(); } Debug.Log("Tweener Fade OnComplete"); }));
                        break;
                }
            }
            // Fires once the whole sequence reaches its end, that is at the largest delay plus
            // time among the entries.
            m_Tweener.OnComplete(() =>
            { CompleteTween(); }
            );

            // OnRewind fires when backward play reaches the start, so FlipTween runs only after
            // the reverse animation ends.
            m_Tweener.OnRewind(() =>
            {
                FlipTween();
            }
            );
        }

        public void playKillSound()
        {
            if (m_Value <= 0)
            {
            }
        }

        public void playSoundEffect(string soundName)
        {
            if (m_Value <= 0)
            {
            }
        }

        public override void CompleteTween()
        {
            base.CompleteTween();
            // The m_Value check keeps the trade from running twice; it grants first, then deletes,
            // then marks the operation done.
            if (m_Value <= 0)
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    bag.DeleteItem(m_DeleteItemNames[i]);
                }

                m_Value = 1;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {

            // Only checks that the item is selected; this class never uses the item up.
            if (!string.IsNullOrEmpty(m_NeedSelectItemName))
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (!bag.IsSelect(m_NeedSelectItemName))
                {
                    if (!string.IsNullOrEmpty(m_FailedTopTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FailedTopTextId);
                    }
                    return;
                }
            }

            if (m_Value == 1)
            {
                // The reverse trade happens at click time, before the backward animation plays,
                // while the forward trade waits for the sequence to finish.
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    bag.DeleteItem(m_GetItemNames[i]);
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]), true, true);
                }
                m_Value = 0;
                m_Tweener.PlayBackwards();
            }
            else
            {
                if (m_BeforeAinmationShow)
                {
                    m_BeforeAinmationShow.Visiable();
                }
                // With no entries the sequence has nothing to play, so the trade runs directly.
                if (m_AnimInfos.Length <= 0)
                {
                    CompleteTween();
                }
                else
                {
                    // m_Value stays 0 until CompleteTween runs, so a click during forward play
                    // lands here again and just keeps playing.
                    m_Tweener.PlayForward();
                }
            }
        }

    }
}
