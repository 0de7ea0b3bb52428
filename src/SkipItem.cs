/*
 * A skip button that costs m_Consume gold. Btn_Skip hands the charge to GameDataManager with a
 * callback that opens m_Lock, or m_Pop when no lock is set, and then hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
public class SkipItem : MonoBehaviour
{
    public Text m_SkipText;
    public Text m_GoldText;
    public LockBase m_Lock;
    public PopBase m_Pop;
    public int m_Consume;


    void Awake()
    {
        // Awake runs once, so a lock that is already open hides the button before the price text
        // is set.
        if (m_Lock != null) //关卡界面触发的跳过
        {
            if (m_Lock.m_LockOpen)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        m_GoldText.text = m_Consume.ToString();
    }

    void OnEnable()
    {
        // The label is set again on every enable.
        m_SkipText.SetText(TextID.BtnSkipPuzzles);
    }

    public void Btn_Skip()
    {
        GameDataManager.Instance.ChargeGoldSkip(m_Consume, () =>
        {
            if (m_Lock != null)
            {
                m_Lock.MakeLockOpen();
            }
            else
            {
                m_Pop.MakeLockOpen();
            }
            gameObject.SetActive(false);
        }
        );
    }
}
}
