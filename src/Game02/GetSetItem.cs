/*
 * Lets the player take an item out of a slot or put the required item into it, with the slot's
 * state kept in the persisted m_Value (0 or 1). Init caches the bag window and, when the saved
 * state is 1, applies the end visuals at once through Handle. A click reads m_FirsetGet to decide
 * which state gives m_ItemName to the bag and which one spends the selected m_NeedItemName. Each
 * click that moves the state to 1 runs SmoothHandle, and one that moves it to 0 runs SmoothFlip;
 * both toggle the image groups and call a method on the current mission chosen by name.
 */
using DG.Tweening;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game02
{

    //这个是物体收纳
    public class GetSetItem : OperationBase, IPointerClickHandler
    {
        /// <summary>
        /// Each image group is set one way by SmoothHandle and Handle and the opposite way by
        /// SmoothFlip; the arrays are walked without null checks, so a null array would throw.
        /// </summary>
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;

        public Image[] m_RayCastTrueImages;

        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;

        /// <summary>
        /// Name looked up with GameDataManager.GetItemInfo to build the item given to the bag.
        /// </summary>
        public string m_ItemName;

        // 第一次收纳点击事件,true的时候收纳
        public bool m_FirsetGet = false;

        /// <summary>
        /// Cached in Init; OnPointerClick uses it without a null check, so Init must run before the
        /// first click.
        /// </summary>
        private Window_Bag m_Bag;

        // Use this for initialization
        public override void Init()
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (m_Value == 1)
            {
                Handle();
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // With m_FirsetGet set, a click in state 1 needs m_NeedItemName and a click in state 0
            // gives m_ItemName; without it the two actions swap states, while a move to 1 still
            // runs SmoothHandle and a move to 0 runs SmoothFlip.
            if (m_FirsetGet)
            {
                if (m_Value == 1)
                {
                    //槽的收集
                    if (m_Bag.IsSelect(m_NeedItemName))
                    {
                        m_Bag.UseItem(true);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_FloatingTextId))
                        {
                            UIRoot.Instance.ShowTop(m_FloatingTextId);
                        }
                        // Without the required selection the click stops here, leaving m_Value and
                        // the visuals unchanged.
                        return;
                    }
                    m_Value = 0;
                    SmoothFlip();
                }
                else
                {
                    m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName), true, true);
                    m_Value = 1;
                    SmoothHandle();
                }
            }
            else
            {
                if (m_Value == 1)
                {
                    m_Bag.GetItem(GameDataManager.GetItemInfo(m_ItemName), true, true);
                    m_Value = 0;
                    SmoothFlip();
                }
                else
                {
                    if (m_Bag.IsSelect(m_NeedItemName))
                    {
                        m_Bag.UseItem(true);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_FloatingTextId))
                        {
                            UIRoot.Instance.ShowTop(m_FloatingTextId);
                        }
                        return;
                    }
                    m_Value = 1;
                    SmoothHandle();
                }
            }

        }

        public void SmoothHandle()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Hide();
            }

            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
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

            // Calls a public parameterless method on the current mission named m_OperationName
            // followed by 1, e.g. Door gives Door1; if the mission has no such method nothing is
            // called, and Invoke passes no arguments, so a method with parameters would throw.
            Type type = MissionManager.Instance.m_MissionNow.GetType();
            MethodInfo m = type.GetMethod(m_OperationName + 1);
            if (m != null)
            {
                m.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }

        /// <summary>
        /// Inverts every group SmoothHandle sets and then invokes the mission method ending in 0,
        /// so the two are mirror images.
        /// </summary>
        public void SmoothFlip()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Show();
            }

            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Hide();
            }

            for (int i = 0; i < m_VisiableImages.Length; i++)
            {

                m_VisiableImages[i].InVisiable();
            }

            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].Visiable();
            }


            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = true;
            }

            Type type = MissionManager.Instance.m_MissionNow.GetType();
            MethodInfo m = type.GetMethod(m_OperationName + 0);
            if (m != null)
            {
                m.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }

        /// <summary>
        /// Sets the same end state as SmoothHandle, but uses InVisiable and Visiable in place of
        /// Hide and Show and calls no mission method, so restoring a saved state at Init does not
        /// re-run mission logic.
        /// </summary>
        public void Handle()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].InVisiable();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Visiable();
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
        }
    }
}
