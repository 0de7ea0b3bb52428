/*
 * Chest popup holding one tool. The first tap on the tool hides it, adds the M9Screwdriverhead
 * item to the bag and saves PCM9GetToolPart2. Later taps only start chat 276, and Init reads the
 * same flag so a reopened popup keeps the tool hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class BigChestPop : BagPopBase
    {
        private Window_Bag bag;
        public Image m_Tool;

        private void Awake()
        {
            // Cached once on wake; TouchToolBox relies on it to add the screwdriver head.
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public override void Init(params string[] paramter)
        {
            base.Init(paramter);

            if (GameDataManager.GetOpreationData("PCM9GetToolPart2"))
            {
                m_Tool.Hide();
            }
        }

        public void TouchToolBox()
        {
            if (GameDataManager.GetOpreationData("PCM9GetToolPart2"))
            {
                Window_Chat.ChargeStartChat("276", false);
            }
            else
            {
                m_Tool.Hide();
                bag.GetItem(GameDataManager.GetItemInfo("M9Screwdriverhead"), true, true);
                GameDataManager.SaveOperationData("PCM9GetToolPart2");
            }
        }

        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("2900");
            base.Btn_Open();
        }
    }
}
