/*
 * Runs a one-way pick-up interaction. A click checks that a named prerequisite operation is done
 * and that the required item is selected, then plays a sound, gives the listed items, records the
 * operation and applies the visual changes. The visual step, SmoothHandle, swaps image and object
 * visibility, calls the current mission's method named after the operation, shows a finish text,
 * starts a chat and closes a popup. It runs at once or after m_DelayStart through
 * CoroutineManager. Init uses Handle to restore only the visual state when m_Value is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Reflection;
using System;
using Game02;

namespace Game02
{
public class GetOrSetItem : OperationBase, IPointerClickHandler
{

    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_ShowImagesTime;

    public Image[] m_RayCastTrueImages;

    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    public string[] m_GetItemName;

    public float m_DelayStart;//播放完剧情后延迟执行物品获取表现效果

    public string m_finishTextId;

    public string m_DramaTextId;
    public SoundName m_soundName;

    public GameObject[] m_hideObject;
    public GameObject[] m_showObject;

    public string m_NeedOperationName;//需要依赖者
    public string m_NeedOperatioTextId;//没有完成依赖者出现的文本

    /// <summary>
    /// Unity does not serialize delegates, so this must be set from code before SmoothHandle passes
    /// it to the chat window.
    /// </summary>
    public Action m_DramaFinishedCallBack;

    public PopBase m_closePop;//打开物品获取窗口后消失的界面

    // Use this for initialization
    public override void Init()
    {
        if (m_Value == 1)
        {
            Handle();
        }

    }

    /// <summary>
    /// Checks run in order, prerequisite operation and then selected item; failing either shows its
    /// text and returns before anything changes.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (!string.IsNullOrEmpty(m_NeedOperationName))
        {
            if (!GameDataManager.GetOpreationData(m_NeedOperationName))
            {
                if (!string.IsNullOrEmpty(m_NeedOperatioTextId))
                {
                    UIRoot.Instance.ShowTop(m_NeedOperatioTextId);
                }
                return;
            }
        }
        //看下是否需要道具依赖
        if (!string.IsNullOrEmpty(m_NeedItemName))
        {
            if (bag.IsSelect(m_NeedItemName))
            {
                // The item is used up only when m_ItemDestroy is set; otherwise having it selected
                // is enough.
                if (m_ItemDestroy)
                    bag.UseItem(m_ItemDestroy);
            }
            else
            {
                if (!string.IsNullOrEmpty(m_FloatingTextId))
                {
                    UIRoot.Instance.ShowTop(m_FloatingTextId);
                }

                if (!string.IsNullOrEmpty(m_FloatingChatTextId))
                {
                    Window_Chat.ChargeStartChat(m_FloatingChatTextId, true);
                }
                return;
            }
        }

        // An m_soundName of 0 plays no sound.
        if (m_soundName > 0)
        {
            SoundManager.Instance.PlayEffect(m_soundName);
        }
        for (int i = 0; i < m_GetItemName.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
        }
        // Items are granted and the operation saved before the visuals, so a delayed SmoothHandle
        // does not hold back the reward.
        GameDataManager.SaveOperationData(m_OperationName);
        if (m_DelayStart > 0)
        {
            // When delayed, the mission method named Pre plus the operation name runs right away,
            // e.g. Chest gives PreChest, and the one named after the operation runs later inside
            // SmoothHandle.
            CoroutineManager.Instance.DelayStart(m_DelayStart, SmoothHandle);
            Type type = MissionManager.Instance.m_MissionNow.GetType();
            MethodInfo m = type.GetMethod("Pre" + m_OperationName);
            if (m != null)
            {
                m.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
        }
        else
        {
            SmoothHandle();
        }

    }

    public virtual void SmoothHandle()
    {
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            // Null entries are skipped only in this array; a null in the other arrays would throw.
            if (m_HideImages[i] != null)
                m_HideImages[i].Hide();
        }

        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        // Each image gets the next whole number: 1 for the first, 2 for the second, and so on.
        for (int i = 0; i < m_ShowImagesTime.Length; i++)
        {
            m_ShowImagesTime[i].Show(1 + i);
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

        // Looks up a public parameterless method whose name equals m_OperationName; if none is
        // found nothing is called.
        Type type = MissionManager.Instance.m_MissionNow.GetType();
        MethodInfo m = type.GetMethod(m_OperationName);
        if (m != null)
        {
            m.Invoke(MissionManager.Instance.m_MissionNow, null);
        }
        if (!string.IsNullOrEmpty(m_finishTextId))
        {
            UIRoot.Instance.ShowTop(m_finishTextId);
        }

        if (!string.IsNullOrEmpty(m_DramaTextId))
        {
            Window_Chat.ChargeStartChat(m_DramaTextId, true);
            // The finish callback is registered right after the chat starts.
            Window_Chat.SetFinishCallBack(m_DramaFinishedCallBack);
        }

        // Closing the popup comes last, after texts and chat have been started.
        if (m_closePop)
        {
            m_closePop.Btn_Close();
        }

    }
    /// <summary>
    /// Restores SmoothHandle's end state without animation: it null-checks every array, shows the
    /// timed images all at once, and skips the mission call, texts, chat and popup.
    /// </summary>
    public void Handle()
    {
        if (m_HideImages != null)
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                if (m_HideImages[i] != null)
                    m_HideImages[i].InVisiable();
            }
        }

        if (m_ShowImages != null)
        {
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Visiable();
            }
        }
        if (m_ShowImagesTime != null)
        {
            for (int i = 0; i < m_ShowImagesTime.Length; i++)
            {
                m_ShowImagesTime[i].Visiable();
            }
        }

        if (m_VisiableImages != null)
        {
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {

                m_VisiableImages[i].Visiable();
            }
        }

        if (m_InVisiableImages != null)
        {
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }
        }

        if (m_RayCastTrueImages != null)
        {
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
        }
        if (m_RayCastFalseImages != null)
        {
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
        }
        if (m_hideObject != null)
        {
            for (int i = 0; i < m_hideObject.Length; i++)
            {
                m_hideObject[i].gameObject.SetActive(false);
            }
        }
        if (m_showObject != null)
        {
            for (int i = 0; i < m_showObject.Length; i++)
            {
                m_showObject[i].gameObject.SetActive(true);
            }
        }
    }
}
}
