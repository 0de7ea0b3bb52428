/*
 * One entry in the game selection list. Init fills the name, tag and background sprites from the
 * start textures bundle and shows the entry locked, unlocking ID 1 at once. SetUnLock chooses the
 * button label from whether the game's bundles are present and whether its stored version key
 * matches the current one. Btn_Click passes the game ID to the stored callback when unlocked and
 * otherwise opens the shop tip window.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class GameItem : MonoBehaviour
{
    public Image m_ImgBg;
    public Image m_Tag;
    public Text m_NameTxt;
    public Text m_BtnTxt;
    public GameObject m_LockObj;
    public System.Action<string> OnTouchAction;
    GameItemData m_ItemData;
    bool isUnlok;


    bool isShopBuy;
    private void Start()
    {

    }

    public void Init(GameItemData itemData, System.Action<string> onTouchAction)
    {
        isShopBuy = false;
        isUnlok = false;
        OnTouchAction = onTouchAction;
        m_ItemData = itemData;
        m_NameTxt.text = itemData.GameName;
        m_BtnTxt.text = "1元提前解锁";
        m_LockObj.SetActive(true);
        // Any tag other than "Hot" gets the "new" sprite.
        if (itemData.Tag == "Hot")
        {
            m_Tag.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.starttextures, "hot");
        }
        else
        {
            m_Tag.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.starttextures, "new");
        }
        m_ImgBg.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.starttextures, itemData.PicName);
        if (itemData.ID == 1)
        {
            SetUnLock();
        }
    }

    public void SetUnLock()
    {
        m_LockObj.SetActive(false);
        isUnlok = true;
        bool haveRes = false;

        //华仙的时候要单独判定
        if (m_ItemData.ID == 1)
        {
            haveRes = true;
        }
        else if (AssetBundleManager.Instance.HaveABRes(m_ItemData.ABNames))
        {
            haveRes = true;
        }

        if (haveRes)
        {
            if (m_ItemData.ID != 1)
            {

                string GameID = m_ItemData.GameID;

                if (GameID == "HX_Game")
                {
                    // The key is the enum name plus the game's static ver; for TeGong with ver
                    // "1.2" it is "TeGong1.2". A different stored value, including the empty
                    // default when nothing was stored, switches the label to update.
                    string ver = GameName.BelnoLor.ToString() + BelnoLor_Game.ver;
                    string localVer = Game.DataManager.GetSetttingData(ver, string.Empty);

                    if (ver != localVer)
                    {
                        m_BtnTxt.text = "更新资源";
                        return;
                    }
                }
                else if (GameID == "HC_Game")
                {
                    string ver = GameName.HuangCun.ToString() + HC_Game.ver;
                    string localVer = Game.DataManager.GetSetttingData(ver, string.Empty);

                    if (ver != localVer)
                    {
                        m_BtnTxt.text = "更新资源";
                        return;
                    }
                }
                else if (GameID == "TG_Game")
                {
                    string ver = GameName.TeGong.ToString() + TG_Game.ver;
                    string localVer = Game.DataManager.GetSetttingData(ver, string.Empty);

                    if (ver != localVer)
                    {
                        m_BtnTxt.text = "更新资源";
                        return;
                    }
                }
            }
            m_BtnTxt.text = "开始游戏";
        }
        else
        {
            m_BtnTxt.text = "下载资源";
        }
    }

    public void ShopBuyUnlock()
    {
        m_LockObj.SetActive(false);
        // Only hides the lock and changes the label; isUnlok is left unchanged, so what Btn_Click
        // does still depends on SetUnLock.
        isShopBuy = true;
        m_BtnTxt.text = "立即解锁";
    }

    public void Btn_Click()
    {
        if (isUnlok)
        {
            OnTouchAction(m_ItemData.GameID);
        }
        else
        {
            Window_GoShopTip.OpenWindow();
            Debug.Log("还未解锁");
        }
    }

}
