/*
 * Runs a hint window that either sells the first hint picture of the current scene or lets the
 * player page through unlocked hint pictures and buy more of them. Open calls ShowType, which
 * shows the paged tip panel (EnterTip) if any in-range tip is already unlocked, and otherwise the
 * first-purchase panel (EnterFirstTip). Both paths read the shared GameDataManager.tipData list.
 * imageStrList holds the unlocked tip IDs in list order, and nowIndex is the page on screen.
 * Buying takes GameDataManager.Gold, sets the tip's unlock flag, saves the tip data and resets the
 * arrow and buy buttons. Close clears the paging state so the next Open starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts.Game01
{
    public class Window_AlreadyBuyTip : WindowBase
    {
        public Image m_TipImage;
        public RectTransform m_TipImageConent;
        public Image m_BtnPreImage;
        public Image m_BtnNextImage;
        public Text m_PicName;
        public Image m_MaskImage;
        public Text m_NextTipGold;
        public Text m_TotalGoldText;
        //1.2新增
        private GameObject tipPanel; //原有提示面板
        public Image m_buyNextImage;//Obj,下一张提示按钮，同样起购买作用
        private GameObject firstBuyPanel;//提示初次购买界面
        public Text firstCcontentText; //提示内容
        public Text m_firstBuyBtnText;//购买按钮文本
        public Image m_OkImage;

        private AspectRatioFitter m_AspectRatioFitter;
        /// <summary>
        /// Unlocked tip IDs stored as decimal strings in TipConsume order. ShowImage parses them
        /// back with int.Parse, so every entry must be numeric.
        /// </summary>
        private List<string> imageStrList = new List<string>();
        /// <summary>
        /// The tip table in use. Init sets it, EnterTip and EnterFirstTip refresh it, and Close
        /// sets it to null.
        /// </summary>
        private TipData info;

        /// <summary>
        /// Index into imageStrList of the picture on screen. OnBtnNextTouch can push it to Count,
        /// one past the end, and that is what starts a purchase.
        /// </summary>
        private int nowIndex = 0;//用于校验当前是第几张提示图片
        private List<TipsInfo> nowTipsInfo;
        /// <summary>
        /// Counts every tip in the scene range, whether unlocked or not, each time EnterTip runs.
        /// </summary>
        private int infoCount = 0;//用于记录当前场景具有提示的总数量;
        private Vector2 initPos;

        private void Awake()
        {
            // Both panels are found by child name, so renaming "TipsPanel" or "FirstBuyPanel" in
            // the prefab makes Find return null and Awake throw. Both stay hidden until ShowType
            // picks one.
            RectTransform initT = (RectTransform)this.transform;
            initPos = initT.anchoredPosition;
            initPos.y += 50;
            tipPanel = transform.Find("TipsPanel").gameObject;
            firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(false);
            // ShowImage sets this fitter's ratio for each sprite so the picture keeps its
            // proportions.
            m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
        }


        public override void Init(WindowName Name)
        {
            base.Init(Name);
            info = GameDataManager.tipData;
        }
        public override void Close()
        {
            base.Close();
            // Resetting these makes the next Open rebuild imageStrList from scratch instead of
            // adding to stale entries.
            nowIndex = 0;
            infoCount = 0;
            nowTipsInfo = null;
            imageStrList.Clear();
            info = null;
            GameDataManager.OtherOpen = false;
        }

        /// <summary>
        /// An unlocked tip whose ID minus 1000 lies strictly between 0 and 1000 (IDs 1001 to 1999)
        /// leads to the paged view. Otherwise the first-purchase offer is shown. Example: if only
        /// tip 1003 is unlocked, 1003 - 1000 = 3 is in range, so EnterTip runs.
        /// </summary>
        void ShowType() {
            int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            // The mission-based value is replaced here, so the scene range is IDs 1001 to 1999
            // whatever mission is active. EnterTip, CheckBuy and EnterFirstTip use the same range.
            index = 1000;
            bool hasUnlocked = false;
            List<TipsInfo> tipInfo = GameDataManager.tipData.TipConsume;
            for (int i = 0; i < tipInfo.Count; i++)
            {
                float sceneID = tipInfo[i].ID - index;
                if (sceneID > 0 && sceneID < 1000 && tipInfo[i].unlock == true)
                {//表示已经购买过解锁过了
                    hasUnlocked = true;
                    break;
                }
            }
            //已购买过提示
            if (hasUnlocked)
            {
                tipPanel.SetActive(true);
                firstBuyPanel.SetActive(false);
                EnterTip();
            }//首次进入提示 (拼图尚未购买拼图)
            else {
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(true);
                EnterFirstTip();
            }

        }

        //进入提示界面
        void EnterTip() {
            // Rebuilds imageStrList from the unlocked tips in range, then picks a page and the
            // button states. With one unlocked tip, that tip is shown. With several, the first tip
            // whose conditions are not all met is shown. If every unlocked tip's conditions are
            // met, the last one is shown. An empty list closes the window.
            info = GameDataManager.tipData;
            infoCount = 0;
            imageStrList.Clear();
            List<TipsInfo> tipInfo = info.TipConsume;
            nowTipsInfo = tipInfo;
            int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            index = 1000;
            if (tipInfo != null)
            {//获取所有已解锁提示图片的ID,保存在List里
                for (int i = 0; i < tipInfo.Count; i++)
                {
                    float sceneID = tipInfo[i].ID - index;
                    if (tipInfo[i].unlock && sceneID > 0 && sceneID < 1000)
                    {
                        imageStrList.Add(tipInfo[i].ID.ToString());
                    }
                    if (sceneID > 0 && sceneID < 1000)
                    {
                        infoCount++;
                    }
                }
            }
            if (imageStrList.Count > 0) //默认显示按钮
            {
                // With a single page the next arrow serves as the buy button. It stays visible
                // only while CheckBuy still finds a tip to sell, and the price label is set from
                // that tip.
                if (imageStrList.Count == 1)
                {//如果已购买提示数量为1，默认左边按钮隐藏，默认展示最后一张提示
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(true);
                    m_buyNextImage.gameObject.SetActive(true);
                    ShowLastImage();

                    TipsInfo info = CheckBuy();
                    if (info != null)
                    {
                        m_NextTipGold.text = info.useGold.ToString();
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_buyNextImage.gameObject.SetActive(false);
                    }
                }
                else
                {//大于1:默认隐藏左边按钮，显示右边按钮
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(true);
                    m_buyNextImage.gameObject.SetActive(false);
                    //进入提示面板，遍历判断哪个提示的条件没有达成，就显示对应的图片
                    int toShowIndex = -1;
                    // Walks the unlocked tips in order. A tip counts as unfinished if
                    // GetOpreationData returns false for any of its comma-separated keys, and the
                    // first unfinished tip becomes the page shown. Example: for condition "a,b"
                    // with b false, the loop stops at that tip.
                    for (int i = 0; i < imageStrList.Count; i++)
                    {
                        int tipsId = -1;
                        // If parsing fails, TryParse leaves tipsId at 0, and the tipsId > 0 check
                        // below skips that entry.
                        int.TryParse(imageStrList[i], out tipsId);
                        var tinfo = info.GetTipInfoByID(tipsId);
                        string condition = tinfo.condition;
                        string[] conditionSp = condition.Split(',');
                        var flag = true;
                        for (int a = 0; a < conditionSp.Length; a++)
                        {
                            if (GameDataManager.GetOpreationData(conditionSp[a]) == false)
                            {
                                flag = false;
                            }
                        }

                        //显示第一张条件未达成的提示
                        if (!flag && (tipsId > 0))
                        {
                            ShowImageById(tipsId);
                            toShowIndex = i;
                            break;
                        }
                    }
                    if (toShowIndex > -1)
                    {
                        // The page landed on is the last unlocked tip. The next arrow becomes an
                        // offer for CheckBuy's tip, and the back arrow appears because this branch
                        // only runs with two or more pages.
                        if (toShowIndex + 1 == imageStrList.Count)
                        {//如果直接显示最后一张提示，右按键关闭
                            m_BtnNextImage.gameObject.SetActive(false);
                            m_buyNextImage.gameObject.SetActive(false);

                            TipsInfo info = CheckBuy();
                            if (info != null)
                            {
                                m_NextTipGold.text = info.useGold.ToString();
                                m_BtnNextImage.gameObject.SetActive(true);
                                m_buyNextImage.gameObject.SetActive(true);
                            }
                            else
                            {
                                m_BtnNextImage.gameObject.SetActive(false);
                                m_buyNextImage.gameObject.SetActive(false);
                            }
                            if (imageStrList.Count == 1)
                            {//当前页面和数量只有一张时，不显示左按钮
                                m_BtnPreImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);
                            }

                            // ShowLastImage shows the same last page again, sets nowIndex to it
                            // and applies the mask alpha.
                            ShowLastImage();
                        }
                        else
                        {
                            if (toShowIndex == 0)
                            {//当前是第一张图片的时候隐藏左按钮
                                m_BtnPreImage.gameObject.SetActive(false);

                                if (toShowIndex + 1 == imageStrList.Count)
                                {
                                    TipsInfo info = CheckBuy();
                                    if (info != null)
                                    {
                                        m_NextTipGold.text = info.useGold.ToString();
                                        m_BtnNextImage.gameObject.SetActive(true);
                                        m_buyNextImage.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        m_BtnNextImage.gameObject.SetActive(false);
                                        m_buyNextImage.gameObject.SetActive(false);
                                    }
                                }

                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);

                            }
                            // The page is not the last one, so the next arrow only moves forward.
                            // The buy image stays hidden, as set before the loop.
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                    }

                    else
                    {
                        // Every unlocked tip has all its conditions met, so the last page is shown
                        // with the back arrow, plus the buy offer if CheckBuy finds a tip.
                        ShowLastImage();

                        m_BtnPreImage.gameObject.SetActive(true);
                        TipsInfo info = CheckBuy();
                        if (info != null)
                        {
                            m_NextTipGold.text = info.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                            m_buyNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            m_buyNextImage.gameObject.SetActive(false);
                        }
                    }
                }
                RefreshTotalGold();
            }
            else
            {
                // There is no unlocked tip in range and nothing to page through, so the window
                // closes.
                this.Close();
            }
        }

        bool isShowLast(int index)
        {
            // True only when index points at the last entry. Example: index 2 with three entries
            // gives true.
            if (index + 1 == imageStrList.Count)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void Open()
        {

            base.Open();
            // ShowType runs on every open, so the panel chosen always matches the current unlock
            // state.
            ShowType();

            if (GameDataManager.GetSetttingData("HasGuide", false))
            {
            }
        }

        public void ShowLastImage()
        {
            // Jumps to the last unlocked tip and sets the mask alpha to 100/255, about 0.39. With
            // an empty list nowIndex becomes -1 and ShowImage does nothing.
            nowIndex = imageStrList.Count - 1;
            ShowImage(nowIndex);
            Color color = m_MaskImage.color;
            color.a = 100f / 255;
            m_MaskImage.color = color;

        }
        //刷新提示ID是否解锁成功,添加新的提示图片
        public void NowUnlockImage(int ID)
        {
            // After OnBtnNextTouch has moved past the end, nowIndex equals Count, so this insert
            // adds the new ID at the end and makes it the page shown. Example: with three pages,
            // nowIndex is 3 and the ID goes to index 3.
            imageStrList.Insert(nowIndex, ID.ToString());
            ShowImage(nowIndex);
            if (imageStrList.Count > 0)
                m_BtnPreImage.gameObject.SetActive(true);
        }

        //根据提示条件判断是否解锁对应图片
        private void ShowImage(int index)
        {
            // Indexes outside the list, such as Count after paging past the end, are ignored, and
            // the previous picture stays on screen.
            if (imageStrList.Count > 0 && index > -1 && index < imageStrList.Count)
            {
                string id_str = imageStrList[index];
                TipsInfo tinfo = info.GetTipInfoByID(int.Parse(id_str));
                // The sprite is looked up by the tip's picName in the hc_textures asset bundle.
                var sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.hc_textures, tinfo.picName);
                m_TipImage.sprite = sprite;
                // The ratio is the texture rect's width divided by its height, e.g. 800x600 gives
                // 1.333. The scroll content is then moved back to its origin.
                m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
                m_TipImageConent.anchoredPosition = Vector2.zero;
                m_PicName.text = id_str;
                // The OK marker shows only once all of this tip's conditions are met.
                if (IsUnlock(tinfo.condition))
                {
                    m_OkImage.SetActive(true);
                }
                else
                {
                    m_OkImage.SetActive(false);
                }

            }
        }

        //是否已经解锁提示图片条件
        bool IsUnlock(string condition)
        {
            // Returns true only when GetOpreationData is true for every comma-separated key. For
            // "a,b", both must be true.
            string[] cond = condition.Split(',');
            var flag = true;
            for (int i = 0; i < cond.Length; i++)
            {
                if (GameDataManager.GetOpreationData(cond[i]) == false)
                {
                    flag = false;
                }
            }
            return flag;
        }

        //显示指定ID的提示图        
        void ShowImageById(int id)
        {
            // Searches by the ID's string form. nowIndex changes only on a match, so an ID that is
            // not in the list leaves the page as it was.
            for (int i = 0; i < imageStrList.Count; i++)
            {
                if (imageStrList[i].Equals(id.ToString()))
                {
                    ShowImage(i);
                    nowIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// 点击「左边小箭头」按钮
        /// </summary>
        public void OnBtnPreTouch()
        {
            // Decrements before checking the range. The back arrow is hidden at index 0, which
            // keeps it from being pressed there. Going back also hides the buy image, because a
            // later page now exists.
            nowIndex--;
            if (nowIndex >= 0)
            {
                m_BtnNextImage.gameObject.SetActive(true);
                m_buyNextImage.gameObject.SetActive(false);
                ShowImage(nowIndex);
                if (nowIndex == 0)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 点击「右边小箭头」按钮
        /// </summary>
        public void OnBtnNextTouch()
        {
            // Moves one page forward. If that passes the end of imageStrList, the press becomes a
            // purchase of CheckBuy's tip. Example: on page 1 of two, a press makes nowIndex 2,
            // which is not below Count 2, so the buy path runs.
            nowIndex++;
            if (imageStrList.Count > 1)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }
            bool futureToShow = false;
            if (nowIndex < imageStrList.Count)
            {

                ShowImage(nowIndex);
                futureToShow = true;
            }

            if (futureToShow)
            {//已显示下一张图片
             //如果已经是最后一张图片
                if (nowIndex + 1 >= imageStrList.Count)
                {
                    TipsInfo info = CheckBuy();
                    if (info != null)
                    {
                        m_NextTipGold.text = info.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                        m_buyNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_buyNextImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Debug.Log("===========OnBtnNextTouch===========1");
                }
            }
            else
            {

                TipsInfo info = CheckBuy();
                if (info != null)
                {

                    // With too little gold, the gold-not-enough message opens and this window
                    // closes. Close then resets the out-of-range nowIndex.
                    if (GameDataManager.Gold < info.useGold)
                    {
                        Window_CW w = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                        w.ShowGoldNotEnough();
                        Close();
                        return;
                    }
                    else
                    {
                        // Order matters: gold is taken and the unlock flag set before SaveTipData,
                        // so the saved table includes the purchase. NowUnlockImage then adds the
                        // tip at nowIndex, which is at the end.
                        int cost = info.useGold;
                        int gold = GameDataManager.Gold - cost;
                        GameDataManager.Gold = gold;

                        info.unlock = true;
                        SaveTipData();
                        NowUnlockImage(info.ID);
                        RefreshTotalGold();
                        GameAnalysis.OnUse("HC_" + info.ID, 1);
                        Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                        // CheckBuy now skips the tip just unlocked, so info2 is the next tip to
                        // sell, or null once none are left.
                        TipsInfo info2 = CheckBuy();
                        if (info2 != null)
                        {
                            m_NextTipGold.text = info2.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                            m_buyNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            m_buyNextImage.gameObject.SetActive(false);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Returns the first tip in TipConsume order that is in the 1001 to 1999 range, still
        /// locked, and not meeting all its conditions. A tip whose conditions are already met is
        /// not offered. Null means there is nothing left to sell.
        /// </summary>
        private TipsInfo CheckBuy()
        {
            TipsInfo tinfo = null;
            int sceneID = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            sceneID = 1000;
            List<TipsInfo> tipInfo = GameDataManager.tipData.TipConsume;

            //依次判断哪一项是购买，即是否已经解锁，条件是否成立
            if (tipInfo != null)
            {
                for (int i = 0; i < tipInfo.Count; i++)
                {
                    // flag only becomes false inside the range check, so tips outside the scene
                    // range are never returned.
                    var flag = true;
                    float TipID = tipInfo[i].ID - sceneID;
                    //如果是属于本次场景的提示条件
                    if (TipID > 0 && TipID < 1000)
                    {
                        TipsInfo info = this.info.GetTipInfoByID(tipInfo[i].ID);
                        string str = info.condition;
                        string[] cond = str.Split(',');
                        bool tip_flag = true;
                        for (int j = 0; j < cond.Length; j++)
                        {
                            if (GameDataManager.GetOpreationData(cond[j]) == false)
                            {
                                tip_flag = false;
                            }
                        }
                        if (tip_flag == false)
                        {
                            flag = false;
                        }
                    }
                    //未解锁&&未达成解锁条件
                    if (tipInfo[i].unlock == false && flag == false)
                    {
                        tinfo = tipInfo[i];
                        break;
                    }
                }
            }

            if (tinfo != null)
            {
                return tinfo;
            }
            else
            {
                return null;
            }
        }

        //将解锁过的tip数据保存到本地
        private void SaveTipData()
        {
            // Saves the whole shared tip table, including unlock flags changed by either buy path.
            if (info != null)
            {
                GameDataManager.SaveTipData(info);
            }
        }

        //刷新金币总数
        private void RefreshTotalGold()
        {
            m_TotalGoldText.text = GameDataManager.Gold.ToString();
        }

        /// <summary>
        /// 商店按钮
        /// </summary>
        public void Btn_GoStore()
        {
            // Opens the store through the Game namespace's window manager, then closes this
            // window.
            Game.WindowManager.Instance.OpenWindow<Game.Window_Store>(Game.WindowName.Window_Store);
            Close();
        }
        //提示界面-后续加
        public void Btn_FirstPanelClose()
        {
            this.Close();
            GameDataManager.OtherOpen = false;
        }
        //提示界面点击去购买 提示碎片
        public void Btn_FirstPanelBuyTip()
        {
            // This check only rejects a balance below 1. OnBtnBuyPuzzles checks the actual price
            // again.
            if (GameDataManager.Gold < 1)
            {
                Window_CW gwin = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                gwin.ShowGoldNotEnough();
                Close();
                return;
            }
            else
            {
                OnBtnBuyPuzzles();
            }
        }
        /// <summary>
        /// 提示界面，初次提示购买
        /// </summary>
        TipsInfo EnterFirstTip()
        {
            // Uses the same test as CheckBuy to find the first locked, unmet tip in range, then
            // puts its price into language text 105 in place of the "[consume]" token.
            // OnBtnBuyPuzzles calls it too, to get the tip to buy. If it returns null, the offer
            // text keeps its last value.
            TipsInfo tinfo = null;
            int sceneID = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            sceneID = 1000;
            info = GameDataManager.tipData;
            if (info != null)
            {
                List<TipsInfo> tipInfo = info.TipConsume;

                //依次判断哪一项是购买，即是否已经解锁，条件是否成立
                for (int i = 0; i < tipInfo.Count; i++)
                {
                    var flag = true;
                    float TipID = tipInfo[i].ID - sceneID;
                    //如果是属于本次场景的提示条件
                    if (TipID > 0 && TipID < 1000)
                    {
                        TipsInfo info = GameDataManager.tipData.GetTipInfoByID(tipInfo[i].ID);
                        string str = info.condition;
                        string[] cond = str.Split(',');
                        bool tip_flag = true;
                        for (int j = 0; j < cond.Length; j++)
                        {
                            if (GameDataManager.GetOpreationData(cond[j]) == false)
                            {
                                tip_flag = false;
                            }
                        }
                        if (tip_flag == false)
                        {
                            flag = false;

                            //未解锁&&未达成解锁条件
                            if (tipInfo[i].unlock == false && flag == false)
                            {
                                tinfo = tipInfo[i];

                                break;
                            }

                        }

                    }

                }

            }

            if (tinfo != null)
            {
                string content = LanguageManager.Instance.GetText("105");
                content = content.Replace("[consume]", tinfo.useGold.ToString());
                firstCcontentText.text = content;
                m_firstBuyBtnText.text = tinfo.useGold.ToString();

            }
            m_TotalGoldText.text = GameDataManager.Gold.ToString();


            return tinfo;
        }


        public void OnBtnBuyPuzzles()
            {
            // Calling EnterFirstTip again both refreshes the offer labels and picks the tip being
            // bought.
            SoundManager.Instance.PlayButtonEffect();

            TipsInfo info = EnterFirstTip();
            if (info == null)
            {
                return;
            }
            int cost = info.useGold;

            // After a purchase, ShowType runs again. The newly unlocked tip is in range, so the
            // window switches to the paged tip panel.
            if (GameDataManager.Gold >= cost)
            {
                int gold = GameDataManager.Gold - cost;
                GameDataManager.Gold = gold;
                GameAnalysis.OnUse("HC_" + info.ID, 1);
                info.unlock = true;
                SaveTipData();
                ShowType();
                Window_Bag win = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            }
            else
            {
                Window_CW w = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                w.ShowGoldNotEnough();
                Close();

            }
        }
    }
}
