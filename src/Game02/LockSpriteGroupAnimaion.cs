/*
 * Sprite-cycling lock where each trigger has its own sprite list and target index in an
 * LSpriteGroup, plus an optional animation that plays once it is solved. Init applies the open
 * state when its operation is saved, builds one paused sequence from m_AnimInfos, then runs the
 * base init. When every group matches, the lock opens at once if there are no animations;
 * otherwise it opens after the sequence finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace Game02
{
    /// <summary>
    /// One trigger's sprites, the index that solves it, and the index currently shown.
    /// </summary>
    [System.Serializable]
    public class LSpriteGroup
    {
        public Sprite[] m_Sprites;
        public int m_Key;
        /// <summary>
        /// The current index lives on this serialized object, and this class's CloseInit does not
        /// reset it.
        /// </summary>
        [HideInInspector]
        public int m_MyKey;
    }
    public class LockSpriteGroupAnimaion : LockBase
    {
        public LSpriteGroup[] m_SpriteGroup;
        public AnimationInfo[] m_AnimInfos;
        /// <summary>
        /// Built by GenerateSequence, kept paused and not auto-killed, so it can be played forward
        /// or completed later.
        /// </summary>
        protected Sequence m_Tweener;
        public override void Init(params string[] itemName)
        {
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                OpenInit();
            }
            GenerateSequence();
            base.Init(itemName);
        }
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                LSpriteGroup lsg = m_SpriteGroup[i];
                // Shows each trigger's solving sprite.
                m_Triggers[i].sprite = lsg.m_Sprites[lsg.m_Key];
            }
            // Jumps the animation to its end state for a lock that is already open.
            m_Tweener.Complete();
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            var lsg = m_SpriteGroup[index];
            Debug.Log("------->" + lsg.m_MyKey);
            // Example with four sprites: index 3 steps back to 0.
            lsg.m_MyKey = ++lsg.m_MyKey % lsg.m_Sprites.Length;
            Debug.Log("------->" + lsg.m_MyKey);
            m_Triggers[index].sprite = lsg.m_Sprites[lsg.m_MyKey];
            // Loops over m_Triggers.Length, so m_SpriteGroup needs at least one entry per trigger.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                LSpriteGroup lsg2 = m_SpriteGroup[i];
                if (lsg2.m_MyKey != lsg2.m_Key)
                    return;
            }
            // With no animations the sequence is empty, so the lock opens directly instead of
            // waiting on it.
            if (m_AnimInfos.Length <= 0)
            {
                CompleteTween();
            }
            else
            {
                m_Tweener.PlayForward();
            }
        }

        /// <summary>
        /// Each entry is inserted at its own m_Delay rather than appended, so entries overlap:
        /// delays 0 and 0.5 with 1 s durations make a 1.5 s sequence. Each entry's tween invokes
        /// that entry's callback event, if set, when it ends, and the whole sequence opens the lock
        /// when it ends.
        /// </summary>
        public virtual void GenerateSequence()
        {
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                // A copy of i for the closures, so each callback reads its own entry instead of
                // the loop's final value.
                int index = i;
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:
                        // Move animates the RectTransform's anchored position to m_Value.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(
                            () =>
                            {
                                // Each entry runs its own callback when it finishes.
                                if (m_AnimInfos[index].m_CallBack != null)
                                {
                                    m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                                }
                                Debug.Log("Tweener Move OnComplete");
                            }
                        )
                    );
                        break;
                    case AnimType.PunchRotate:
                        // PunchRotate passes the entry's m_Vibrato and a fixed elasticity of 1.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[index].m_CallBack != null)
                                {
                                    m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                                }
                                Debug.Log("Tweener PunchRotate OnComplete");
                            }
                        )
                    );
                        break;
                    case AnimType.Rotate:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(
                                () =>
                                {
                                    if (m_AnimInfos[index].m_CallBack != null)
                                    {
                                        m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                                    }
                                    Debug.Log("Tweener Rotate OnComplete");
                                }
                            )
                        );
                        break;
                    case AnimType.Jump:
                        // Jump moves to m_Value with a fixed jump power of 50 and a single jump.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(
                                () =>
                                {
                                    if (m_AnimInfos[index].m_CallBack != null)
                                    {
                                        m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                                    }
                                    Debug.Log("Tweener Jump OnComplete");
                                }
                            )
                        );
                        break;
                    case AnimType.Fade:
                        // Fade targets the alpha in m_Value.z and animates m_Image rather than
                        // m_Trans.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(
                                () =>
                                {
                                    if (m_AnimInfos[index].m_CallBack != null)
                                    {
                                        m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                                    }
                                    Debug.Log("Tweener Fade OnComplete");
                                }
                            )
                        );
                        break;
                }
            }
            // Fires once every inserted tween is done, sending the lock through CompleteTween to
            // LockOpen.
            m_Tweener.OnComplete(() => 
            {
                CompleteTween();
            });

        }

        void CompleteTween()
        {
            LockOpen();
        }
    }
}
