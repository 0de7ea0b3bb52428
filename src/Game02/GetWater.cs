/*
 * Runs a three-cup pouring puzzle: the big cup starts with 10 units, and the medium and small cups
 * hold up to 7 and 3. When no cup is raised, clicking a cup lifts it. Clicking the raised cup sets
 * it back down. Clicking another cup while one is raised pours the raised cup into it and lowers
 * the raised cup. Every click ends in ShowWater, which resizes the fill images; once any cup holds
 * exactly 5, it calls GetRightWater to give the water item, lock the cups and save the solved
 * flag. LockReset and LockOpen, overridden from LockBase, restore the start or force the solved
 * state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02 {

    public class GetWater : LockBase
    {
        #region UI
        /// <summary>
        /// Each cup object's local position shows whether it is raised or resting, and its Image
        /// stops taking clicks once the puzzle is solved.
        /// </summary>
        public GameObject BigCup;
        public GameObject MediumCup;
        public GameObject SmallCup;
        public Image GetWaterBut;
        /// <summary>
        /// Fill images whose sizeDelta height ShowWater sets from the matching counter.
        /// </summary>
        public Image m_BigCupWater;
        public Image m_MediumWater;
        public Image m_SmallWater;
        #endregion

        #region 定义
        /// <summary>
        /// Water counters in whole units. Every pour only moves units between counters, so the
        /// total stays at the 10 set here and in ResetWater.
        /// </summary>
        private int MediumWater;
        private int SmallWater;
        private int BigCupWater = 10;
        /// <summary>
        /// At most one of these is true, because a cup is lifted only when the other two flags are
        /// false.
        /// </summary>
        private bool IsTakeOnBig;
        private bool IsTakeOnMedium;
        private bool IsTakeOnSmall;
        #endregion

        #region 生命周期函数
        private Window_Bag bag;

        private void Awake()
        {
            // Cached so GetRightWater can add the solved item to the bag.
            bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        }

        #endregion
        public override void Btn_Open()
        {
            // Once the right water is saved the cups stay shut and only the chat answers.
            if (GameDataManager.GetOpreationData("PCM10GetRightWater"))
            {
                Window_Chat.ChargeStartChat("277", false);
                return;
            }
            base.Btn_Open();
        }
        #region 事件监听
        /// <summary>
        /// 点击大杯
        /// </summary>
        public void IColickBig()
        {
            // Clicking the raised big cup lowers it back to its resting position without pouring.
            if (IsTakeOnBig)
            {
                IsTakeOnBig = false;
                BigCup.transform.localPosition = new Vector3(-177.46f, 24.05f, 0);
                ShowWater();
                return;
            }
            // With no cup raised, the big cup moves up 40 units from its resting height.
            if (!IsTakeOnMedium && !IsTakeOnSmall)
            {
                IsTakeOnBig = true;
                BigCup.transform.localPosition = new Vector3(-177.46f, 64.05f, 0);
                ShowWater();
                return;
            }
            // Otherwise another cup is raised and pours all of its water into the big cup. No
            // capacity check is made because the total never exceeds 10. The pour sound plays only
            // if the source holds water.
            if (IsTakeOnMedium)
            {
                if (MediumWater != 0)
                {
                    SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                }
                MediumCup.transform.localPosition = new Vector3(23.65f, -7.55f, 0);
                IsTakeOnMedium = false;
                BigCupWater += MediumWater;
                MediumWater = 0;
                ShowWater();
                return;
            }
            else
            {
                if (SmallWater != 0)
                {
                    SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                }
                SmallCup.transform.localPosition = new Vector3(210.57f, -27.33f, 0);
                IsTakeOnSmall = false;
                BigCupWater += SmallWater;
                SmallWater = 0;
                ShowWater();
                return;
            }


        }
        /// <summary>
        /// 点击中杯
        /// </summary>
        public void IColickMedium()
        {
            if (IsTakeOnMedium)
            {
                IsTakeOnMedium = false;
                MediumCup.transform.localPosition = new Vector3(23.65f, -7.55f, 0);
                ShowWater();
                return;
            }
            if (!IsTakeOnBig && !IsTakeOnSmall)
            {
                IsTakeOnMedium = true;
                MediumCup.transform.localPosition = new Vector3(23.65f, 33.5f, 0);
                ShowWater();
                return;
            }
            else
            {
                // num is the room left in the medium cup. For example, pouring a full big cup into
                // an empty medium one gives num 7; 7 >= 10 fails, so medium becomes 7 and big
                // becomes 10 - 7 = 3.
                int num = 7 - MediumWater;
                if (IsTakeOnBig)
                {

                    if (BigCupWater != 0)
                    {
                        SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                    }
                    BigCup.transform.localPosition = new Vector3(-177.46f, 24.05f, 0);
                    IsTakeOnBig = false;
                    // If the room fits everything, the source empties; otherwise medium fills to 7
                    // and the source keeps the rest.
                    if (num >= BigCupWater)
                    {
                        MediumWater += BigCupWater;
                        BigCupWater = 0;
                        ShowWater();
                        return;
                    }
                    MediumWater = 7;
                    BigCupWater -= num;
                    ShowWater();
                    return;
                }
                else
                {
                    if (SmallWater != 0)
                    {
                        SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                    }
                    SmallCup.transform.localPosition = new Vector3(210.57f, -27.33f, 0);
                    IsTakeOnSmall = false;
                    if (num >= SmallWater)
                    {
                        MediumWater += SmallWater;
                        SmallWater = 0;
                        ShowWater();
                        return;
                    }
                    MediumWater = 7;
                    SmallWater -= num;
                    ShowWater();
                    return;
                }
            }
        }
        /// <summary>
        /// 点击小杯
        /// </summary>
        public void IColickSmall()
        {
            if (IsTakeOnSmall)
            {
                IsTakeOnSmall = false;
                SmallCup.transform.localPosition = new Vector3(210.57f, -27.33f, 0);
                ShowWater();
                return;
            }
            if (!IsTakeOnBig && !IsTakeOnMedium)
            {
                IsTakeOnSmall = true;
                SmallCup.transform.localPosition = new Vector3(210.57f, 12.7f, 0);
                ShowWater();
                return;
            }
            // Pouring big into small tops the small cup up to 3 and takes the difference from big.
            // For example, big 6 and small 1 become big 4 and small 3.
            if (IsTakeOnBig)
            {
                if (BigCupWater != 0)
                {
                    SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                }
                BigCup.transform.localPosition = new Vector3(-177.46f, 24.05f, 0);
                IsTakeOnBig = false;
                BigCupWater += SmallWater - 3;
                SmallWater = 3;
                ShowWater();
                return;
            }
            else
            {
                if (MediumWater != 0)
                {
                    SoundManager.Instance.PlayEffect(SoundName.PourWater1);
                }
                MediumCup.transform.localPosition = new Vector3(23.65f, -7.55f, 0);
                IsTakeOnMedium = false;
                // num is the room left in the small cup. For example, medium 7 into an empty small
                // cup gives num 3; 7 > 3, so small becomes 3 and medium becomes 4.
                int num = 3 - SmallWater;
                if (MediumWater <= num)
                {
                    SmallWater += MediumWater;
                    MediumWater = 0;
                    ShowWater();
                    return;
                }
                SmallWater = 3;
                MediumWater -= num;
                ShowWater();
                return;
            }
        }
        #endregion
        #region 功能函数
        /// <summary>
        /// 展示杯子里的水
        /// </summary>
        private void ShowWater()
        {
            // Each level has a hand-set fill height. A count outside a switch's cases leaves that
            // image as it was.
            switch (BigCupWater)
            {
                case 10: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 140.1f); break;
                case 9: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 127.3f); break;
                case 8: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 118.58f); break;
                case 7: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 107.8f); break;
                case 6: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 93.6f); break;
                case 5: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 82.76f); break;
                case 4: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 73.5f); break;
                case 3: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 64.4f); break;
                case 2: m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 50.7f); break;
                // At levels 1 and 0, the big fill narrows from width 113 to 102.69.
                case 1: m_BigCupWater.rectTransform.sizeDelta = new Vector2(102.69f, 41.1f); break;
                case 0: m_BigCupWater.rectTransform.sizeDelta = new Vector2(102.69f, 0); break;
                default:
                    break;
            }
            switch (MediumWater)
            {
                case 7: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 121.9f); break;
                case 6: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 109.88f); break;
                case 5: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 95.4f); break;
                case 4: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 78.8f); break;
                case 3: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 65.41f); break;
                case 2: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 51.27f); break;
                case 1: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 31.1f); break;
                case 0: m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 0); break;
                default:
                    break;
            }
            switch (SmallWater)
            {
                case 3: m_SmallWater.rectTransform.sizeDelta = new Vector2(68.63f, 72.9f); break;
                case 2: m_SmallWater.rectTransform.sizeDelta = new Vector2(68.63f, 55.3f); break;
                case 1: m_SmallWater.rectTransform.sizeDelta = new Vector2(68.63f, 37.1f); break;
                case 0: m_SmallWater.rectTransform.sizeDelta = new Vector2(68.63f, 0); break;
                default:
                    break;
            }
            // Five units in any cup solves the puzzle. For example, medium 7 poured into small
            // holding 1 has room 2, so small becomes 3 and medium 5, which triggers GetRightWater.
            if (BigCupWater == 5 || MediumWater == 5 || SmallWater == 5)
            {
                GetRightWater();
            }
        }
        /// <summary>
        /// 拿到正确的水 5
        /// </summary>
        private void GetRightWater()
        {
            // Adds the water item to the bag and turns off clicks on all three cups so the
            // counters stop changing. It then saves the flag that Btn_Open checks and closes the
            // popup.
            bag.GetItem(GameDataManager.GetItemInfo("M1050mlwater"), true, true);
            BigCup.GetComponent<Image>().raycastTarget = false;
            MediumCup.GetComponent<Image>().raycastTarget = false;
            SmallCup.GetComponent<Image>().raycastTarget = false;
            GameDataManager.SaveOperationData("PCM10GetRightWater");
            MissionManager.Instance.ClosePop();
        }
        private void ResetWater()
        {
            // Restores the start: big full at 10, the others empty, no cup raised, and the fills
            // and positions matching those counters.
            BigCupWater = 10;
            MediumWater = 0;
            SmallWater = 0;
            IsTakeOnBig = IsTakeOnMedium = IsTakeOnSmall = false;
            m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 140.1f);
            m_MediumWater.rectTransform.sizeDelta = new Vector2(102.69f, 0);
            m_SmallWater.rectTransform.sizeDelta = new Vector2(68.63f, 0);
            BigCup.transform.localPosition = new Vector3(-177.46f, 24.05f, 0);
            MediumCup.transform.localPosition = new Vector3(23.65f, -7.55f, 0);
            SmallCup.transform.localPosition = new Vector3(210.57f, -27.33f, 0);
        }
        #endregion
        public override void LockReset()
        {
            ResetWater();
        }

        public override void LockOpen()
        {

            // Shows the big fill at its five-unit height, the same as ShowWater's case 5, without
            // changing BigCupWater, then runs the solved steps before the base open.
            m_BigCupWater.rectTransform.sizeDelta = new Vector2(113, 82.76f);
            GetRightWater();
            base.LockOpen();
        }
    }
}
