/*
 * Pages through the current mission's unlocked hint images and sells the next hint for gold from
 * the last page. Open loads every tip of the mission into thisInfos and the unlocked ones into
 * imageStrList, shows the first page GameDataManager chooses, and sets the Pre, Next and buy
 * badges from nowIndex and whether a next tip exists. OnBtnNextTouch pages forward; on the last
 * page it charges gold, saves the tip as unlocked, reloads the list and calls itself to show the
 * new page. m_OkImage marks a page whose condition flags are all set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
    public class Window_AlreadyBuyTip : WindowBase
    {
        public Image m_TipImage;
        public RectTransform m_TipImageConent;
        public Image m_BtnPreImage;
        public Image m_BtnNextImage;
        public Text m_PicName;
        public Image m_MaskImage;
        public Image m_buyNextImage;
        public Text m_nextPic;
        public Image m_OkImage;


        private AspectRatioFitter m_AspectRatioFitter;
        /// <summary>
        /// Shared tip data, written back by SaveTipData and set to null on Close.
        /// </summary>
        private TipData info;
        /// <summary>
        /// Unlocked tips in display order, reloaded after each purchase.
        /// </summary>
        private TipsInfo[] imageStrList;
        /// <summary>
        /// All tips of the current mission.
        /// </summary>
        private TipsInfo[] thisInfos;

        /// <summary>
        /// The tip that can be bought next, or null when none is left.
        /// </summary>
        private TipsInfo m_nextTipInfo;
        /// <summary>
        /// Index into imageStrList of the page shown.
        /// </summary>
        private int nowIndex;
        private int infoCount;
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_AspectRatioFitter = m_TipImage.GetComponent<AspectRatioFitter>();
            info = GameDataManager.tipData;
        }
        /// <summary>
        /// Resets paging state and hides the banner ad as the window closes.
        /// </summary>
        public override void Close()
        {
            base.Close();
            nowIndex = 0;
            infoCount = 0;
            info = null;
            AdManager.Instance.HideBannerAd();
        }
        public override void Open()
        {
            base.Open();
            info = GameDataManager.tipData;
            infoCount = 0;
            int missionIndex = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            thisInfos = GameDataManager.getMissionTipData(missionIndex);
            imageStrList = GameDataManager.getMissionTipUnlock();
            infoCount = imageStrList.Length;

            m_nextTipInfo = GameDataManager.getMissionNextTipData();
            if (m_nextTipInfo != null)
            {
                m_nextPic.text = m_nextTipInfo.useGold.ToString();
            }
            // With a single unlocked tip, Pre is hidden. showFirstImage also hides it whenever the
            // first page shown is index 0.
            if (imageStrList.Length > 0)
            {
                if (imageStrList.Length == 1)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }
                else
                {
                    m_BtnPreImage.gameObject.SetActive(true);
                }
                showFirstImage();
            }
            // With nothing left to buy, Next hides on the last page. When a tip can be bought,
            // Next stays visible, and with 3 unlocked at index 2 the buy badge shows too.
            if (m_nextTipInfo == null)
            {
                if (nowIndex == imageStrList.Length - 1)
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                }
                else
                {
                    m_BtnNextImage.gameObject.SetActive(true);
                }
                m_buyNextImage.gameObject.SetActive(false);
            }
            else
            {
                m_BtnNextImage.gameObject.SetActive(true);
                if (nowIndex == imageStrList.Length - 1)
                {
                    m_buyNextImage.gameObject.SetActive(true);
                }
                else
                {
                    m_buyNextImage.gameObject.SetActive(false);
                }
                Debug.Log("open" + m_buyNextImage.gameObject.activeSelf);
            }
           

        }
        /// <summary>
        /// Finds the tip after the last unlocked one. With thisInfos [a, b, c] and b unlocked last,
        /// index 1 becomes 2, giving c. If b isn't found, -1 becomes 0. With nothing unlocked, the
        /// first tip is used, which requires thisInfos to be non-empty.
        /// </summary>
        private void getNextTip()
        {
            if (imageStrList.Length > 0)
            {

                string picName = imageStrList[imageStrList.Length - 1].picName;
                int curTipIndex = -1;
                for (int i = 0; i < thisInfos.Length; i++)
                {
                    if (thisInfos[i].picName.Equals(picName))
                    {
                        curTipIndex = i;
                        break;
                    }
                }
                curTipIndex++;
                if (curTipIndex < thisInfos.Length)
                {
                    m_nextTipInfo = thisInfos[curTipIndex];
                }
                else
                {
                    m_nextTipInfo = null;
                }

            }
            else
            {
                m_nextTipInfo = thisInfos[0];
            }
            if (m_nextTipInfo != null)
            {
                m_nextPic.text = m_nextTipInfo.useGold.ToString();
            }
        }
        public void showFirstImage()
        {

            nowIndex = GameDataManager.GetMissionFirstTipIndex(imageStrList);
            ShowImage(nowIndex);
            Color maskColor = m_MaskImage.color;
            // Alpha of 100/255, about 0.39.
            maskColor.a = 100.0f / 255;
            m_MaskImage.color = maskColor;

            if (nowIndex == 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
            }

        }
        public void ShowLastImage()
        {
            nowIndex = imageStrList.Length - 1;
            ShowImage(nowIndex);
            Color maskColor = m_MaskImage.color;
            maskColor.a = 100.0f / 255;
            m_MaskImage.color = maskColor;
        }

        /// <summary>
        /// Indices out of range are ignored. Otherwise the sprite is loaded by picName and the ok
        /// mark is set from the tip's condition.
        /// </summary>
        private void ShowImage(int index)
        {
            if (imageStrList.Length > 0 && index > -1 && index < imageStrList.Length)
            {
                string picName = imageStrList[index].picName;
                m_TipImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.tg_textures, picName);
                m_TipImage.SetNativeSize();
                if (IsUnlock(imageStrList[index].condition))
                {
                    m_OkImage.SetActive(true);
                }
                else
                {
                    m_OkImage.SetActive(false);
                }
            }
        }

        /// <summary>
        /// True only when every comma-separated flag is saved; "A,B" with only A set gives false.
        /// </summary>
        private bool IsUnlock(string condition)
        {
            string[] strArray = condition.Split(',');
            bool result = true;
            for(var i=0;i<strArray.Length;i++)
            {
                if(!GameDataManager.GetOpreationData(strArray[i]))
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Pre is hidden on page 0, so the button normally acts from page 1 or later.
        /// </summary>
        public void OnBtnPreTouch()
        {
            Debug.Log("OnBtnPreTouch");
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
        /// Before the last page, pages forward and refreshes the next tip on reaching the end. On
        /// the last page, it tries to buy the next tip instead.
        /// </summary>
        public void OnBtnNextTouch()
        {
            Debug.Log("OnBtnNextTouch");
            if (imageStrList.Length > 1)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }

            if (nowIndex < imageStrList.Length - 1)
            {


                nowIndex++;
                ShowImage(nowIndex);
                if (nowIndex + 1 == imageStrList.Length)
                {

                    m_nextTipInfo = GameDataManager.getMissionNextTipData();
                    if (m_nextTipInfo != null)
                    {
                        m_nextPic.text = m_nextTipInfo.useGold.ToString();
                    }
                    if (m_nextTipInfo == null)
                    {
                        if (nowIndex == imageStrList.Length - 1)
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                        m_buyNextImage.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(true);
                        m_buyNextImage.gameObject.SetActive(true);
                     
                    }
                }
                else
                {
                    m_buyNextImage.gameObject.SetActive(false);
                }
            }
            else
            {
                
                m_nextTipInfo = GameDataManager.getMissionNextTipData();
                if (m_nextTipInfo != null){
                    // Buying needs fewer unlocked tips than the mission has in total.
                    if (imageStrList.Length < thisInfos.Length && m_nextTipInfo!=null)
                    {
                        int costGold = m_nextTipInfo.useGold;
                        // Without enough gold, the window closes and the not-enough-gold window
                        // opens instead.
                        if (GameDataManager.Gold < costGold)
                        {
                            Close();
                            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                            cw.ShowGoldNotEnough();

                        }
                        else
                        {
                            // Deducts the cost, marks the tip unlocked, logs "TG_" plus its ID and
                            // saves it. The reloaded list is then one longer, so the recursive
                            // call pages onto the new tip: 3 unlocked at index 2 becomes 4 shown
                            // at index 3.
                            int curGold = GameDataManager.Gold - costGold;
                            GameDataManager.Gold = curGold;
         
                            m_nextTipInfo.unlock = 1;
                            GameAnalysis.OnUse("TG_"+ m_nextTipInfo.ID, 1);
                            GameDataManager.SaveTipData(m_nextTipInfo);
                            imageStrList = GameDataManager.getMissionTipUnlock();
                            OnBtnNextTouch();
                        }
                    }
                }
                else
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                }
           
            }

        }
        /// <summary>
        /// Writes the shared tip data back, skipped after Close has nulled it.
        /// </summary>
        private void SaveTipData()
        {
            if (info != null)
            {
                GameDataManager.SaveTipData(info);
            }
        }
    }
}
