/*
 * A word lock on the right computer. Letter buttons append to the typed text up to m_maxKey
 * characters, and Enter compares it with m_Key while ignoring case. A mismatch clears the input
 * and shows a retry message. Two images can be brought to the front, and tapping the logo saves
 * PCM11RightLogoOver.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class RightComputerPop : LockEnglishWordBase
    {
        public Image m_Logo, m_Introduce;

        public override void Btn_Open()
        {
            // Chat 247 plays on the first open only, since PCM11RightTakeOver is saved right after
            // it.
            if (!GameDataManager.GetOpreationData("RightComputerPop") && !GameDataManager.GetOpreationData("PCM11RightTakeOver"))
            {
                Window_Chat.ChargeStartChat("247",false);
                GameDataManager.SaveOperationData("PCM11RightTakeOver");
            }

            base.Btn_Open();
        }

        public override void Btn_TriggerClick(string key)
        {
            SoundManager.Instance.PlayEffect(SoundName.missionButton);

            if (m_CorrectKeys.Length < m_maxKey)
            {
                m_CorrectKeys += key;
                m_ContentText.text = m_CorrectKeys;
            }
        }

        public void ClickEnterBut()
        {
            SoundManager.Instance.PlayEffect(SoundName.missionButton);

            // Both sides are lowered, so typed text "Abc" matches a key of "aBC".
            if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
            {
                LockOpen();
            }
            else
            {
                Btn_Clear();
                // Set after Btn_Clear, replacing the prompt Btn_Clear writes.
                m_ContentText.text = "Wrong password,Please input again";
            }
        }


        public override void Btn_Clear()
        {
            SoundManager.Instance.PlayEffect(SoundName.missionButton);

            m_CorrectKeys = string.Empty;
            m_ContentText.text = "Please input password";

        }

        public void IClickLogoImage()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // SetAsLastSibling draws the image above its siblings.
            m_Logo.transform.SetAsLastSibling();
            Window_Chat.ChargeStartChat("241", true);
            GameDataManager.SaveOperationData("PCM11RightLogoOver");
        }

        public void IClickIntroduceImage()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_Introduce.transform.SetAsLastSibling();
        }

    }
}
