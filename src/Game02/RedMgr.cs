/*
 * A five-layer path puzzle: buttons 0 to 4 open or close layer images, and a chain of barrier
 * clicks extends a line only if the next layer is open at that moment. The first barrier checks
 * layer 0 and barrier k checks layer k + 1. Each success marks that layer passed, shows the next
 * barrier and lengthens m_MyLine, while a wrong click shows a short line for half a second and
 * then calls ResetAll. Passing the last barrier, or LockOpen, goes to NextLevel, which opens the
 * green stage and saves the result so Awake skips straight to it next time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    /// <summary>
    /// 图层管理器
    /// </summary>
    public class RedMgr : LockBase
    {
        public GreenMgr m_MyGreen;

        public Image m_MyLine;//线条
        public Image m_FristBarrie;//最初的屏障
        public Image[] m_MyImage;//图片数组().
        public Image[] m_MyOpneImage;//打开的相应图层数组
        public Image[] m_MyBarrier;//相应图层的屏障
        public Image[] m_MyBarrierBut;//相应图层要点击的按钮

        /// <summary>
        /// Indexed by layer 0 to 4; true while that layer's open image is shown. The barrier clicks
        /// read it.
        /// </summary>
        private bool[] m_MyImageIsOpen = new bool[5];//记录打开图层的规则
        /// <summary>
        /// True once the barrier check for that layer has succeeded. HideItem will not close a
        /// passed layer from layers 0 to 3, and clicking a passed layer's button resets the puzzle.
        /// </summary>
        private bool[] m_IsIThroughImage = new bool[5];//要记录最后点击通过的屏障图片的规则
        /// <summary>
        /// 6 means no layer is open; 0 to 4 names the layer most recently opened by a button.
        /// </summary>
        int m_OpenLayer = 6;//用来记录当前最新打开的图片,目的：防止玩家先打开下层，在按上层

        /// <summary>
        /// Once PCM12RedMgr is saved, this object swaps itself for the green stage as soon as it
        /// wakes.
        /// </summary>
        private void Awake()
        {
            if (GameDataManager.GetOpreationData(OperationName.PCM12RedMgr))
            {
                m_MyGreen.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 第一个按钮点击
        /// </summary>
        public void IClickBut0()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Clicking a layer whose barrier is already passed restarts the whole puzzle.
            if (m_IsIThroughImage[0] == true)
            {
                //让全部图片收缩
                ResetAll();
                return;
            }
            else
            {
                // Another layer is open, so it is closed first, unless it is passed, in which case
                // HideItem leaves it shown; this layer is then opened by the lines after the else.
                if (m_OpenLayer != 6 && m_OpenLayer != 0)//如果当前有图层被打开，就在进行下一步操作
                {
                    HideItem(m_OpenLayer);//把当前点击的这一层item的图片关闭
                }
                else
                {    //如果第一层被打开，然后再次按下，图片收缩，通过规则改变
                    // If this layer is the open one, the click closes it and leaves no layer open.
                    // If no layer is open, the code falls through and opens this layer.
                    if(m_OpenLayer==0)
                    {
                        m_MyImage[0].Show();
                        m_MyImageIsOpen[0] = false;
                        m_MyOpneImage[0].Hide();
                        m_OpenLayer = 6;
                        return;
                    }
                }
                m_MyImage[0].Hide();
                m_MyOpneImage[0].Show();
                m_MyImageIsOpen[0] = true;
                m_OpenLayer = 0;
            }
        }
        /// <summary>
        /// 第2个按钮被点击
        /// </summary>
        public void IClickBut1()
        {
            // Same open, close and reset rules as IClickBut0, applied to layer 1; IClickBut2 to
            // IClickBut4 repeat them for their own layers.
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[1] == true)
            {
                //让全部图片收缩
                ResetAll();
                return;
            }
            else
            {
                if (m_OpenLayer != 6 && m_OpenLayer != 1)//如果当前有图层被打开，就在进行下一步操作
                {
                    HideItem(m_OpenLayer);//把当前点击的这一层item的图片关闭
                }
                else
                {    //如果第一层被打开，然后再次按下，图片收缩，通过规则改变
                    if (m_OpenLayer == 1)
                    {
                        m_MyImage[1].Show();
                        m_MyImageIsOpen[1] = false;
                        m_MyOpneImage[1].Hide();
                        m_OpenLayer = 6;
                        return;
                    }
                }
                m_MyImage[1].Hide();
                m_MyOpneImage[1].Show();
                m_MyImageIsOpen[1] = true;
                m_OpenLayer = 1;
            }
        }
        /// <summary>
        /// 第3个按钮被点击
        /// </summary>
        public void IClickBut2()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[2] == true)
            {
                //让全部图片收缩
                ResetAll();
                return;
            }
            else
            {
                if (m_OpenLayer != 6 && m_OpenLayer != 2)//如果当前有图层被打开，就在进行下一步操作
                {
                    HideItem(m_OpenLayer);//把当前点击的这一层item的图片关闭
                }
                else
                {    //如果第一层被打开，然后再次按下，图片收缩，通过规则改变
                    if (m_OpenLayer == 2)
                    {
                        m_MyImage[2].Show();
                        m_MyImageIsOpen[2] = false;
                        m_MyOpneImage[2].Hide();
                        m_OpenLayer = 6;
                        return;
                    }
                }
                m_MyImage[2].Hide();
                m_MyOpneImage[2].Show();
                m_MyImageIsOpen[2] = true;
                m_OpenLayer = 2;
            }
        }
        /// <summary>
        /// 第4个按钮被点击
        /// </summary>
        public void IClickBut3()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[3] == true)
            {
                //让全部图片收缩
                ResetAll();
                return;
            }
            else
            {
                if (m_OpenLayer != 6 && m_OpenLayer != 3)//如果当前有图层被打开，就在进行下一步操作
                {
                    HideItem(m_OpenLayer);//把当前点击的这一层item的图片关闭
                }
                else
                {    //如果第一层被打开，然后再次按下，图片收缩，通过规则改变
                    if (m_OpenLayer == 3)
                    {
                        m_MyImage[3].Show();
                        m_MyImageIsOpen[3] = false;
                        m_MyOpneImage[3].Hide();
                        m_OpenLayer = 6;
                        return;
                    }
                }
                m_MyImage[3].Hide();
                m_MyOpneImage[3].Show();
                m_MyImageIsOpen[3] = true;
                m_OpenLayer = 3;
            }
        }
        /// <summary>
        /// 第5个按钮被点击
        /// </summary>
        public void IClickBut4()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_IsIThroughImage[4] == true)
            {
                //让全部图片收缩
                ResetAll();
                return;
            }
            else
            {
                if (m_OpenLayer != 6 && m_OpenLayer != 4)//如果当前有图层被打开，就在进行下一步操作
                {
                    HideItem(m_OpenLayer);//把当前点击的这一层item的图片关闭
                }
                else
                {    //如果第一层被打开，然后再次按下，图片收缩，通过规则改变
                    if (m_OpenLayer == 4)
                    {
                        m_MyImage[4].Show();
                        m_MyOpneImage[4].Hide();
                        m_MyImageIsOpen[4] = false;
                        m_OpenLayer = 6;
                        return;
                    }
                }
                m_MyImage[4].Hide();
                m_MyOpneImage[4].Show();
                m_MyImageIsOpen[4] = true;
                m_OpenLayer = 4;
            }
        }
        /// <summary>
        /// 关闭item图片
        /// </summary>
        /// <param name="a">关闭的第几层</param>
        private void HideItem(int a)
        {
            // Layers 0 to 3 stay shown once passed, so the passed route remains visible while the
            // next layer is opened.
            if (a == 0)//如果是第0层不是屏障通过才可以操作
            {
                if (m_IsIThroughImage[0] == true)
                {
                    return;
                }
            }
            if (a == 1)//如果是第1层不是屏障通过才可以操作
            {
                if (m_IsIThroughImage[1] == true)
                {
                    return;
                }
            }
            if (a == 2)//如果是第2层不是屏障通过才可以操作
            {
                if (m_IsIThroughImage[2] == true)
                {
                    return;
                }
            }
            if (a == 3 )//如果是第3层不是屏障通过才可以操作
            {
                if (m_IsIThroughImage[3] == true)
                {
                    return;
                }
            }
            m_MyImage[a].Show();
            m_MyOpneImage[a].Hide();
            m_MyImageIsOpen[a] = false;//通过没有打开
        }
        /// <summary>
        /// 第一个屏障被点击
        /// </summary>
        public void IClickFristBarrier()
        {
            // The first barrier is used up at once, whatever the outcome, and only ResetAll makes
            // it clickable again.
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_FristBarrie.Hide();
            m_FristBarrie.raycastTarget = false;
            //判断规则
            if (m_MyImageIsOpen[0] == true)
            {
                // Success reveals barrier 0 and enables its button, which is the next step of the
                // chain in IClickBarrier0.
                m_MyBarrier[0].Show();
                m_MyBarrierBut[0].raycastTarget = true;
                // Each step sets m_MyLine to one width on success and a shorter one on failure,
                // for example 91.46 against 40 here. The widths grow step by step up to 399.46 at
                // the final barrier.
                m_MyLine.rectTransform.sizeDelta = new Vector2(91.46f, 10);
                m_IsIThroughImage[0] = true;
            }
            else
            {
                // Invoke finds ResetAll by its name string, so renaming that method stops this
                // delayed reset without a compile error.
                m_MyLine.rectTransform.sizeDelta = new Vector2(40, 10);
                //路线走的不对返回，这里显示半秒错误路线在重置
                Invoke("ResetAll", 0.5f);
            }
        }
        /// <summary>
        /// 第k个屏障被点击
        /// </summary>
        public void IClickBarrier0()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The button is switched off before the check so it cannot be pressed twice.
            // IClickBarrier1 to IClickBarrier3 follow the same pattern for the next layers.
            m_MyBarrierBut[0].raycastTarget = false;
            m_MyBarrier[0].Hide();
            //判断规则
            if (m_MyImageIsOpen[1] == true)
            {
                m_MyBarrier[1].Show();
                m_MyBarrierBut[1].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(165.89f, 10);
                m_IsIThroughImage[1] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(110, 10);
                //路线走的不对返回，这里显示半秒错误路线在重置
                Invoke("ResetAll", 0.5f);
            }
        }
        /// <summary>
        /// 第i个屏障被点击
        /// </summary>
        public void IClickBarrier1()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[1].raycastTarget = false;
            m_MyBarrier[1].Hide();
            //判断规则
            if (m_MyImageIsOpen[2] == true)
            {
                m_MyBarrier[2].Show();
                m_MyBarrierBut[2].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(233, 10);
                m_IsIThroughImage[2] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(187, 10);
                //路线走的不对返回，这里显示半秒错误路线在重置
                Invoke("ResetAll", 0.5f);
            }
        }
        /// <summary>
        /// 第j个屏障被点击
        /// </summary>
        public void IClickBarrier2()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[2].raycastTarget = false;
            m_MyBarrier[2].Hide();
            //判断规则
            if (m_MyImageIsOpen[3] == true)
            {
                m_MyBarrier[3].Show();
                m_MyBarrierBut[3].raycastTarget = true;
                m_MyLine.rectTransform.sizeDelta = new Vector2(309, 10);
                m_IsIThroughImage[3] = true;
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(260, 10);
                //路线走的不对返回，这里显示半秒错误路线在重置
                Invoke("ResetAll", 0.5f);
            }
        }
        /// <summary>
        /// 第l个屏障被点击
        /// </summary>
        public void IClickBarrier3()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyBarrierBut[3].raycastTarget = false;
            m_MyBarrier[3].Hide();
            //判断规则
            if (m_MyImageIsOpen[4] == true)
            {
                // Final step: layer 4 must be open. After a 0.3 second pause NextLevel runs, again
                // found through Invoke by its name string.
                m_MyLine.rectTransform.sizeDelta = new Vector2(399.46f, 10);
                m_IsIThroughImage[4] = true;
                Invoke("NextLevel", 0.3f);
            }
            else
            {
                m_MyLine.rectTransform.sizeDelta = new Vector2(342, 10);
                //路线走的不对返回，这里显示半秒错误路线在重置
                Invoke("ResetAll", 0.5f);
            }
        }
        /// <summary>
        /// Returns the puzzle to its start: short line, first barrier clickable, all five layers
        /// closed and unpassed, and barriers 0 to 3 hidden and disabled. It also plays the click
        /// sound, so a delayed reset after a wrong barrier plays the sound a second time.
        /// </summary>
        public void ResetAll()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MyLine.rectTransform.sizeDelta = new Vector2(8, 10);
            m_FristBarrie.Show();
            m_FristBarrie.raycastTarget = true;
            // Every layer closes, so none is the open one.
            m_OpenLayer = 6;
            for (int a = 0; a < 5; a++)
            {
                m_MyImage[a].Show();
                m_MyOpneImage[a].Hide();
                m_MyImageIsOpen[a] = false;
                m_IsIThroughImage[a] = false;
                // Layer 4 is reset and the method returns before the barrier lines, so only
                // barrier indices 0 to 3 are touched.
                if (a == 4)
                {
                    return;
                }
                else
                {
                    //重置屏障
                    m_MyBarrier[a].Hide();
                    m_MyBarrierBut[a].raycastTarget = false;
                }
            }
        }

        /// <summary>
        /// Closes the current popup, opens the green stage and saves PCM12RedMgr, which Awake
        /// checks on the next load.
        /// </summary>
        private void NextLevel()
        {
            MissionManager.Instance.ClosePop();
            m_MyGreen.Btn_Open();
            GameDataManager.SaveOperationData(OperationName.PCM12RedMgr);
        }
        /// <summary>
        /// Resetting the lock through the base class restarts the puzzle the same way a wrong
        /// barrier does.
        /// </summary>
        public override void LockReset()
        {
            ResetAll();
        }
        /// <summary>
        /// Opening the lock from outside skips the puzzle: the base handling runs first, then
        /// NextLevel, as if the last barrier had been passed.
        /// </summary>
        public override void LockOpen()
        {
            base.LockOpen();
            NextLevel();
        }
    }
}
