/*
 * A pouring lock. With a coloured beaker selected in the bag, clicking a large pipe records that
 * colour in m_MyKey and plays a fade sequence from the beaker to the large pipe to a small pipe.
 * m_index counts pours and selects the next small pipe image, while isPouring blocks clicks until
 * the sequence ends. After a pour whose slot matches the key, the whole key is checked and the
 * lock opens, removing all four beakers. On the fourth pour without a full match, the images and
 * m_MyKey are reset.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace Game02
{
    public class WaterChannelPanel : LockBase
    {
        enum WaterColor
        {
            WaterColorRed,//红色
            WaterColorPurple,//紫色
            WaterColorBlue,//蓝色
            WaterColorGreen,//绿色
            WaterColorNone,//透明

        }
        //序列
        private Sequence seq;

        public Image m_utensilImage;//烧杯

        public Image m_utensilWaterImage;//烧杯水

        public Image[] m_waterImage;//大管子里的水tag

        public Image[] m_waterChannelImage;//小管子tag

        public Sprite[] m_waterColorSprite;//不同颜色的小管子Sprite

        /// <summary>
        /// Colour of the beaker used in the current pour; its enum value also indexes
        /// m_waterColorSprite.
        /// </summary>
        private WaterColor waterColorType = WaterColor.WaterColorNone;

        /// <summary>
        /// Also the index of the small pipe that fills next; it returns to 0 after four pours, so
        /// indexes 0 to 3 are used.
        /// </summary>
        private int m_index = 0;//记录灌水次数

        public int[] m_Key;

        private int[] m_MyKey;

        /// <summary>
        /// The large pipe of the current pour, kept in a field so the sequence callbacks can read
        /// it when they run.
        /// </summary>
        private int m_keyIndex;

        /// <summary>
        /// True while a pour is in progress; further clicks are ignored until the sequence's final
        /// callback clears it.
        /// </summary>
        private bool isPouring;

        //开始倒水
        private void runPourWater()
        {
            Debug.Log("runPourWater");
            //设置水倒入位置
            switch ((WaterColor)m_keyIndex)
            {
                // The clicked pipe index, read as a WaterColor, selects one of four fixed
                // beaker-water positions; any other index leaves the position unchanged.
                case WaterColor.WaterColorRed:
                    m_utensilWaterImage.transform.localPosition = new Vector3(-341f, 151f, 0);
                    break;
                case WaterColor.WaterColorPurple:
                    m_utensilWaterImage.transform.localPosition = new Vector3(-152f, 151f, 0);
                    break;
                case WaterColor.WaterColorBlue:
                    m_utensilWaterImage.transform.localPosition = new Vector3(19f, 151f, 0);
                    break;
                case WaterColor.WaterColorGreen:
                    m_utensilWaterImage.transform.localPosition = new Vector3(205f, 151f, 0);
                    break;
                default:
                    break;
            }

            //设置烧杯颜色
            m_utensilWaterImage.color = getWaterColor(waterColorType);
            // These colours have zero alpha, so each image stays invisible until its DOFade below.
            m_waterImage[m_keyIndex].color = getWaterColor(waterColorType);
            m_waterChannelImage[m_index].sprite = m_waterColorSprite[(int)waterColorType];

            SoundManager.Instance.PlayEffect(SoundName.usePigment);

            // Timeline: the beaker and its water fade in together over 1 s, then the large pipe
            // and then the small pipe fade in for 1 s each, and then the fade-out callback and a 1
            // s wait run before the final check.
            seq = DOTween.Sequence();
            //烧杯出现
            seq.Append(m_utensilImage.DOFade(1, 1));

            //烧杯加水
            seq.Insert(0, m_utensilWaterImage.DOFade(1, 1));

            //水到大管子
            seq.Append(m_waterImage[m_keyIndex].DOFade(1, 1));

            //水到小管子
            seq.Append(m_waterChannelImage[m_index].DOFade(1, 1));

            // These fade-outs are not part of seq; the 1 s interval appended next covers their
            // length.
            seq.AppendCallback(delegate ()
            {
                //隐藏烧杯
                m_utensilImage.DOFade(0, 1);
                m_utensilWaterImage.DOFade(0, 1);
                m_waterImage[m_keyIndex].DOFade(0, 1);
            });

            seq.AppendInterval(1f);

            seq.AppendCallback(delegate ()
            {
                //倒水次数+1
                m_index++;
                //解锁
                isPouring = false;
                // Only a pour that matches its own slot triggers the full check, and unpoured
                // pipes still hold -1, so they fail it.
                if (m_MyKey[m_keyIndex] == m_Key[m_keyIndex])
                {
                    // Four pours whose last one matches its slot but with another slot wrong reset
                    // silently, without the prompt shown in the wrong-colour branch.
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        if (m_MyKey[i] != m_Key[i])
                        {
                            //倒完四次水还不对
                            if (m_index == 4)
                            {
                                //重置
                                initPourWater();
                                m_index = 0;
                            }
                            return;
                        }
                    }
                    LockOpen();

                    var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

                    bag.DeleteItem("M3BeakerRed");
                    bag.DeleteItem("M3BeakerViolet");
                    bag.DeleteItem("M3BeakerBlue");
                    bag.DeleteItem("M3BeakerGreen");

                }
                //错误
                else if (m_index == 4)
                {
                    // Example: when the fourth pour's colour differs from m_Key for its pipe, the
                    // code lands here, resets the images and keys, and shows a prompt.
                    initPourWater();
                    m_index = 0;
                    UIRoot.Instance.ShowTop("2309");
                }
            });

        }


        //重置
        private void initPourWater()
        {
            m_utensilImage.Hide();

            m_utensilWaterImage.Hide();

            for (int i = 0; i < m_waterChannelImage.Length; i++)
            {
                m_waterChannelImage[i].Hide();
            }

            for (int i = 0; i < m_waterImage.Length; i++)
            {
                m_waterImage[i].Hide();
            }

            // Setting every slot back to -1 means none counts as filled; callers reset m_index
            // themselves.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = -1;
            }
        }

        //获得水颜色
        private Color getWaterColor(WaterColor color)
        {
            // Switches on the waterColorType field and returns that colour's RGB with zero alpha;
            // WaterColorNone gives transparent black.
            switch (waterColorType)
            {
                case WaterColor.WaterColorRed:
                    return new Color(0.9019608f, 0.0f, 0.04313726f, 0f);
                case WaterColor.WaterColorPurple:
                    return new Color(0.4156863f, 0.0f, 0.8313726f, 0f);
                case WaterColor.WaterColorBlue:
                    return new Color(0.0f, 0.2352941f, 0.8313726f, 0f);
                case WaterColor.WaterColorGreen:
                    return new Color(0.2078431f, 0.7568628f, 0.0f, 0f);
                default:
                    return new Color(0, 0, 0, 0);
            }
        }

        protected override void OpenInit()
        {
            base.OpenInit();
        }

        //设置数组
        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            //默认-1 没有匹配 0：红 1：紫 2：蓝 3：绿
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = -1;
            }
            base.CloseInit();
        }

        /// <summary>
        /// 按钮匹配操作
        /// </summary>
        /// <param name="index"></param>
        public override void Btn_TriggerClick(int index)
        {
            Debug.Log("Btn_TriggerClick");
            if (isPouring)
            {
                return;
            }
            // This is set before the bag check, and the no-beaker branch clears it again so that
            // later clicks still work.
            isPouring = true;

            m_keyIndex = index;

            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // The beakers are checked in this order, and the first selected one sets the colour.
            if (bag.IsSelect("M3BeakerRed"))
            {
                waterColorType = WaterColor.WaterColorRed;
            }
            else if (bag.IsSelect("M3BeakerViolet"))
            {
                waterColorType = WaterColor.WaterColorPurple;
            }
            else if (bag.IsSelect("M3BeakerBlue"))
            {
                waterColorType = WaterColor.WaterColorBlue;
            }
            else if (bag.IsSelect("M3BeakerGreen"))
            {
                waterColorType = WaterColor.WaterColorGreen;
            }
            else
            {
                //请选择管子
                UIRoot.Instance.ShowTop("2303");
                isPouring = false;
                return;
            }
            // Pouring into the same pipe again overwrites its colour but still counts as one of
            // the four pours.
            m_MyKey[index] = (int)waterColorType;

            runPourWater();
        }
    }
}
