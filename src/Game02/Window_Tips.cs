using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// Offers the next locked hint of the mission for its gold (TipManager opens it). Buying saves
    /// the hint unlocked and shows it in Window_AlreadyBuyTip.
    /// </summary>
    public class Window_Tips : WindowBase
    {
        public Text m_GoldText;
        public Text m_CostText;

        private TipsInfo m_TipInfo;

        public override void Open()
        {
            base.Open();
            UpdataGold();
        }

        public void UpdataGold()
        {
            m_GoldText.text = GameDataManager.Gold.ToString();
        }

        public void setTipData(TipsInfo info)
        {
            m_TipInfo = info;
            m_CostText.text = info.useGold.ToString();
        }

        public void Btn_Buy()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Too little gold: the dialog's OK closes this window and opens the store
            if (GameDataManager.Gold < m_TipInfo.useGold)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                return;
            }
            GameDataManager.Gold -= m_TipInfo.useGold;
            m_TipInfo.unlock = 1;
            GameAnalysis.OnUse("TG_" + m_TipInfo.ID, 1);
            GameDataManager.SaveTipData(m_TipInfo);
            Close();
            WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }
    }
}
