/*
 * Runs a colour-mixing cup. Each click on the utensil reads the selected bag item and moves a
 * small state machine held in colorType; updateColor then redraws the colour lump and getAllItem
 * records progress. A first pigment or beaker sets a base colour, and a second compatible
 * selection mixes it. The mix grants a beaker item that is not yet owned and empties the cup,
 * while an already owned result gives a repetition notice. colorCurr remembers what was last
 * drawn, so updateColor only acts on a change; Open and Close reset both fields, and owning all
 * four beakers removes the ingredients and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    #region 调色工具类
    /// <summary>
    /// 调色工具类
    /// </summary>
    public class ToningUtensilPop : PopBase
    {
        #region 变量

        /// <summary>
        /// 颜色效果.
        /// </summary>
        private enum ColorEffect
        {
            /// <summary>
            /// 无颜色.
            /// </summary>
            UtensilColorNone = 1,
            /// <summary>
            /// 橙色.
            /// </summary>
            UtensilColorOrange,
            /// <summary>
            /// 黄色.
            /// </summary>
            UtensilColorYellow,
            /// <summary>
            /// 品红.
            /// </summary>
            UtensilColorMagenta,
            /// <summary>
            /// 青色.
            /// </summary>
            UtensilColorCyan,
            /// <summary>
            /// 蓝色.
            /// </summary>
            UtensilColorBlue,
            /// <summary>
            /// 绿色.
            /// </summary>
            UtensilColorGreen,
            /// <summary>
            /// 红色.
            /// </summary>
            UtensilColorRed,
            /// <summary>
            /// 紫色.
            /// </summary>
            UtensilColorPurple,
            /// <summary>
            /// 溶液重复.
            /// </summary>
            UtensilColorRepetition,
            /// <summary>
            /// 量杯空.
            /// </summary>
            UtensilColorEmpty
        }

        /// <summary>
        /// 当前颜色效果
        /// </summary>
        ColorEffect colorCurr;

        /// <summary>
        /// 颜色模式
        /// </summary>
        private ColorEffect colorType = ColorEffect.UtensilColorNone;

        /// <summary>
        /// 颜料效果图像
        /// </summary>
        public Image m_colorLumpImage;

        #endregion

        #region 初始化

        public override void Open()
        {
            // The enum starts at 1, so default(ColorEffect) is 0, which matches no member. This
            // guarantees colorCurr differs from colorType, forcing updateColor to redraw and hide
            // the lump.
            colorCurr = default(ColorEffect);
            colorType = ColorEffect.UtensilColorNone;
            // isFirst suppresses the "2301" notice that the None state would otherwise show on
            // this reset.
            updateColor(true);
            base.Open();
        }

        #endregion

        // <summary>
        // 关闭时重置颜色。
        // </summary>
        public override void Close()
        {
            // Same reset as in Open, so the cup ends up empty with the lump hidden and no notice
            // shown.
            colorCurr = default(ColorEffect);
            colorType = ColorEffect.UtensilColorNone;
            updateColor(true);
            base.Close();
        }

        // <summary>
        // 点击事件。<br />
        // 使用工具，更新颜色效果。
        // </summary>
        public void OnClickUtensil()
        {
            Window_Bag window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // Selecting the empty syringe or either tape makes the click a no-op: no state change,
            // no redraw and no progress check.
            if (window_bag.IsSelect("M3NullSyringe") || window_bag.IsSelect("M3AdhesiveTape") || window_bag.IsSelect("M3FingerprintAdhesiveTape"))
            {
                return;
            }

            // A new base colour can be set when the cup holds nothing or the last result was
            // repetition or empty. colorCurr is tested for those two because updateColor has
            // already copied the last result into it. If no listed item is selected, colorType
            // stays as it is and updateColor returns without redrawing.
            if (colorType == ColorEffect.UtensilColorNone || colorCurr == ColorEffect.UtensilColorRepetition || colorCurr == ColorEffect.UtensilColorEmpty)
            {
                if (window_bag.IsSelect("M3PigmentMagenta"))
                {
                    colorType = ColorEffect.UtensilColorMagenta;
                }
                else if (window_bag.IsSelect("M3PigmentOrange"))
                {
                    colorType = ColorEffect.UtensilColorOrange;
                }
                else if (window_bag.IsSelect("M3PigmentYellow"))
                {
                    // Example: an empty cup clicked with M3PigmentYellow becomes Yellow, and
                    // updateColor tints the lump 242/233/0 out of 255 and shows it.
                    colorType = ColorEffect.UtensilColorYellow;
                }
                else if (window_bag.IsSelect("M3Syringe"))
                {
                    // M3Syringe acts as the cyan ingredient in every rule below.
                    colorType = ColorEffect.UtensilColorCyan;
                }
                else if (window_bag.IsSelect("M3BeakerBlue"))
                {
                    colorType = ColorEffect.UtensilColorBlue;
                }
                else if (window_bag.IsSelect("M3BeakerGreen"))
                {
                    colorType = ColorEffect.UtensilColorGreen;
                }
                else if (window_bag.IsSelect("M3BeakerRed"))
                {
                    colorType = ColorEffect.UtensilColorRed;
                }
                else if (window_bag.IsSelect("M3BeakerViolet"))
                {
                    colorType = ColorEffect.UtensilColorPurple;
                }
            }
            else if (colorType == ColorEffect.UtensilColorYellow)//黄色
            {
                // Yellow mixes with cyan (the syringe) into green and with magenta into red. For
                // example, yellow then M3Syringe with no M3BeakerGreen owned grants that beaker
                // and empties the cup, while owning it already gives repetition.
                if (window_bag.IsSelect("M3Syringe"))
                {
                    if (!window_bag.IsContain("M3BeakerGreen"))
                    {
                        // The grant and the switch to Empty go together, so the cup clears only
                        // when a new beaker is actually added.
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerGreen"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else if (window_bag.IsSelect("M3PigmentMagenta"))
                {
                    if (!window_bag.IsContain("M3BeakerRed"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerRed"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    // Any other item, or none, drops the mix back to None, which updateColor
                    // reports with notice "2301".
                    colorType = ColorEffect.UtensilColorNone;
                }


            }
            else if (colorType == ColorEffect.UtensilColorCyan)//青色
            {
                // Cyan mixes with yellow into green and with magenta into blue.
                if (window_bag.IsSelect("M3PigmentYellow"))
                {
                    if (!window_bag.IsContain("M3BeakerGreen"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerGreen"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else if (window_bag.IsSelect("M3PigmentMagenta"))
                {
                    if (!window_bag.IsContain("M3BeakerBlue"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerBlue"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    colorType = ColorEffect.UtensilColorNone;
                }
            }
            else if (colorType == ColorEffect.UtensilColorMagenta)//品红
            {
                // Magenta mixes with yellow into red and with cyan (the syringe) into blue.
                if (window_bag.IsSelect("M3PigmentYellow"))
                {
                    if (!window_bag.IsContain("M3BeakerRed"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerRed"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else if (window_bag.IsSelect("M3Syringe"))
                {
                    if (!window_bag.IsContain("M3BeakerBlue"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerBlue"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    colorType = ColorEffect.UtensilColorNone;
                }
            }
            else if (colorType == ColorEffect.UtensilColorBlue)//蓝色
            {
                // Blue, chosen from M3BeakerBlue, mixes with the red beaker into violet.
                if (window_bag.IsSelect("M3BeakerRed"))
                {
                    if (!window_bag.IsContain("M3BeakerViolet"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerViolet"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    // Without the red beaker selected: if M3BeakerBlue is not owned, clicking with
                    // no item selected grants it and any other selected item gives repetition; if
                    // it is owned, the cup resets to None.
                    if (!window_bag.IsContain("M3BeakerBlue"))
                    {
                        if (!window_bag.IsSelectItem())
                        {
                            window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerBlue"), true, true);
                            colorType = ColorEffect.UtensilColorEmpty;
                        }
                        else
                        {
                            colorType = ColorEffect.UtensilColorRepetition;
                        }
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorNone;
                    }
                }
            }
            else if (colorType == ColorEffect.UtensilColorRed)//红色
            {
                // Red mirrors blue: with the blue beaker selected it yields violet, and otherwise
                // the same grant, repetition or reset rules apply to M3BeakerRed.
                if (window_bag.IsSelect("M3BeakerBlue"))
                {
                    if (!window_bag.IsContain("M3BeakerViolet"))
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerViolet"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    if (!window_bag.IsContain("M3BeakerRed"))
                    {
                        if (!window_bag.IsSelectItem())
                        {
                            window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerRed"), true, true);
                            colorType = ColorEffect.UtensilColorEmpty;
                        }
                        else
                        {
                            colorType = ColorEffect.UtensilColorRepetition;
                        }
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorNone;
                    }
                }
            }
            else if (colorType == ColorEffect.UtensilColorGreen)//绿色
            {
                // Green has no mixing rule; only the choices of grant with nothing selected,
                // repetition or reset apply, keyed on M3BeakerGreen.
                if (!window_bag.IsContain("M3BeakerGreen"))
                {
                    if (!window_bag.IsSelectItem())
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerGreen"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    colorType = ColorEffect.UtensilColorNone;
                }
            }
            else if (colorType == ColorEffect.UtensilColorPurple)// 紫色
            {
                // Purple follows the same pattern as green, keyed on M3BeakerViolet.
                if (!window_bag.IsContain("M3BeakerViolet"))
                {
                    if (!window_bag.IsSelectItem())
                    {
                        window_bag.GetItem(GameDataManager.GetItemInfo("M3BeakerViolet"), true, true);
                        colorType = ColorEffect.UtensilColorEmpty;
                    }
                    else
                    {
                        colorType = ColorEffect.UtensilColorRepetition;
                    }
                }
                else
                {
                    colorType = ColorEffect.UtensilColorNone;
                }
            }
            else
            {
                // Reached for orange, which has no mixing rule, so a further click after orange
                // (without tape or the empty syringe selected) resets to None.
                colorType = ColorEffect.UtensilColorNone;
            }

            // The redraw, with any notice, is issued before the progress check that may close the
            // pop-up.
            updateColor(false);

            getAllItem();
        }

        // <summary>
        // 更新颜色
        // </summary>
        private void updateColor(bool isFirst = false)
        {
            // Skips everything when the drawn state already matches, so an unchanged state never
            // produces a second notice or redraw.
            if (colorCurr == colorType)
            {
                return;
            }
            // Every state but None first goes through InVisiable, so a change starts from the
            // lump's hidden form before the new tint is applied; None is handled by Hide alone
            // below.
            if (colorType != ColorEffect.UtensilColorNone)
            {
                m_colorLumpImage.InVisiable();
            }

            switch (colorType)
            {
                case ColorEffect.UtensilColorNone:
                    m_colorLumpImage.Hide();
                    // The notice appears only for a reset caused by a click, not for the Open or
                    // Close reset.
                    if (!isFirst)
                    {
                        UIRoot.Instance.ShowTop("2301");
                    }
                    break;
                case ColorEffect.UtensilColorRepetition:
                    // Repetition both warns with "2306" and hides the lump.
                    UIRoot.Instance.ShowTop("2306");
                    m_colorLumpImage.Hide();
                    break;
                case ColorEffect.UtensilColorEmpty:
                    // Empty hides the lump without any notice.
                    m_colorLumpImage.Hide();
                    break;
                case ColorEffect.UtensilColorOrange:
                    // Alpha is 0 in every colour. Visibility comes from Show/InVisiable, which
                    // set alpha; Show fades it in to 1.
                    m_colorLumpImage.color = new Color(247f / 255, 169f / 255, 0f / 255, 0);
                    break;
                case ColorEffect.UtensilColorYellow:
                    m_colorLumpImage.color = new Color(242f / 255, 233f / 255, 0f / 255, 0);
                    break;
                case ColorEffect.UtensilColorMagenta:
                    m_colorLumpImage.color = new Color(201f / 255, 0f / 255, 194f / 255, 0);
                    break;
                case ColorEffect.UtensilColorCyan:
                    m_colorLumpImage.color = new Color(0f / 255, 247f / 255, 232f / 255, 0);
                    break;
                case ColorEffect.UtensilColorBlue:
                    m_colorLumpImage.color = new Color(0f / 255, 60f / 255, 212f / 255, 0);
                    break;
                case ColorEffect.UtensilColorGreen:
                    m_colorLumpImage.color = new Color(53f / 255, 193f / 255, 0f / 255, 0);
                    break;
                case ColorEffect.UtensilColorRed:
                    m_colorLumpImage.color = new Color(230f / 255, 0f / 255, 11f / 255, 0);
                    break;
                case ColorEffect.UtensilColorPurple:
                    m_colorLumpImage.color = new Color(106f / 255, 0f / 255, 212f / 255, 0);
                    break;
                default:
                    break;
            }
            // Recorded after the switch, so the next call with the same state returns early.
            colorCurr = colorType;
            Debug.Log("colorCurr" + colorCurr);

            // Only real colours are shown; None, Empty and Repetition leave the lump hidden.
            if (colorType != ColorEffect.UtensilColorNone && colorType != ColorEffect.UtensilColorEmpty && colorType != ColorEffect.UtensilColorRepetition)
            {
                m_colorLumpImage.Show();
            }

        }

        // <summary>
        // 获取相应颜色单件
        // </summary>
        private void getAllItem()
        {
            Window_Bag window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Owning all four beakers completes the task: the syringe and three pigments are
            // removed, "M4PigmentOver" is saved and the pop-up closes.
            if (window_bag.IsContain("M3BeakerGreen") &&
                window_bag.IsContain("M3BeakerViolet") &&
                window_bag.IsContain("M3BeakerRed") &&
                window_bag.IsContain("M3BeakerBlue"))
            {
                // Only the ingredients are deleted; the four beakers stay in the bag.
                window_bag.DeleteItem("M3Syringe");
                window_bag.DeleteItem("M3PigmentOrange");
                window_bag.DeleteItem("M3PigmentYellow");
                window_bag.DeleteItem("M3PigmentMagenta");

                GameDataManager.SaveOperationData("M4PigmentOver");
                Btn_Close();

            }
            // Each owned beaker saves its own flag on every click that gets here, so the flags are
            // written again on later clicks and after completion.
            if (window_bag.IsContain("M3BeakerGreen"))
            {
                GameDataManager.SaveOperationData("PCM4PigmentGreenOver");
            }
            if (window_bag.IsContain("M3BeakerViolet"))
            {
                GameDataManager.SaveOperationData("PCM4PigmentVioletOver");
            }
            if (window_bag.IsContain("M3BeakerRed"))
            {
                GameDataManager.SaveOperationData("PCM4PigmentRedOver");
            }
            if (window_bag.IsContain("M3BeakerBlue"))
            {
                GameDataManager.SaveOperationData("PCM4PigmentBlueOver");
            }
        }

        #endregion

    }
}
