/*
 * Shows hint images for the current step and sells them for gold. Unlock state is stored as
 * purchase flags named "UnLockTip" plus the tip index, and prices come from a JSON table loaded in
 * Init, which must run before Open. Open picks a tip to show, unlocking the current step's tip
 * when no earlier one is owned. ShowTip loads the image and sets the next/previous arrows.
 * Btn_Next and Btn_Prev move through owned tips, and Btn_Next buys one when none is owned ahead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Tips : WindowBase
{
    public Image m_TipImage;
    public Image m_NextImage1;
    public Image m_NextImage2;
    public Image m_PrevImage;
    public Text m_ConsumeText;
    public RectTransform m_TipPicContent;
    public AspectRatioFitter m_AspectRatioFitter;

    /// <summary>
    /// A value of -1 means no tip has been shown yet; ShowTip sets it.
    /// </summary>
    private int m_NowTipIndex = -1;
    /// <summary>
    /// This table is indexed by tip index. Texts[1] holds the gold cost as a string, which is
    /// parsed with int.Parse.
    /// </summary>
    private LanguageInfos m_TipConsume;

    public override void Init(WindowManager manager, WindowName name)
    {
        base.Init(manager, name);
        TextAsset consumeTextAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipConsume");
        m_TipConsume = JsonUtility.FromJson<LanguageInfos>(consumeTextAsset.text);
    }

    public override void Open()
    {
        // If the current step's tip is already unlocked, it is shown without charging.
        if(GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + GameDataManager.Instance.StepNow))
        {
            ShowTip(GameDataManager.Instance.StepNow);
        }
        else
        {
            // Searches down to index 1 for the nearest owned tip. For example, with StepNow 5 and
            // only tip 3 owned, tip 3 is shown. The early return skips the base.Open call at the
            // end, so Open is called once there instead.
            for (int i = GameDataManager.Instance.StepNow; i > 0; i--)
            {
                if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
                {
                    ShowTip(i);
                    base.Open();
                    return;
                }

            }
            // With no tip owned at or below StepNow, the current step's price is subtracted from
            // GoldCount and the tip is recorded as unlocked.
            GameDataManager.Instance.GoldCount -= int.Parse(m_TipConsume.Infos[GameDataManager.Instance.StepNow].Texts[1]);
            GameDataManager.Instance.SavePurchaseInfo("UnLockTip" + GameDataManager.Instance.StepNow);
            ShowTip(GameDataManager.Instance.StepNow);
        }

        base.Open();
    }

    void ShowTip(int index)
    {
        m_NowTipIndex = index;
        Sprite tipSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Tip" + index);
        m_TipImage.sprite = tipSprite;
        // The width-to-height ratio of the sprite's rect lets the fitter keep the image
        // undistorted.
        m_AspectRatioFitter.aspectRatio = tipSprite.textureRect.width / tipSprite.textureRect.height;
        // Resets the content position so each tip starts from the same place.
        m_TipPicContent.anchoredPosition = Vector2.zero;
        // The previous arrow is hidden at index 1 or below, because Btn_Prev only searches down to
        // 1.
        if (m_NowTipIndex <= 1)
        {
            m_PrevImage.enabled = false;
        }
        else
        {
            m_PrevImage.enabled = true;
        }

        int maxTipIndex;

        // Sets the last reachable tip index: 96 for Mission13, 94 for chapters up to 5, 105 for
        // chapter 6, and 113 otherwise.
        if(MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission13)
        {
            maxTipIndex = 96;
        }
        else if(GameDataManager.Instance.ChapterIndex <= 5)
        {
            maxTipIndex = 94;
        }
        else if(GameDataManager.Instance.ChapterIndex <= 6)
        {
            maxTipIndex = 105;
        }
        else
        {
            maxTipIndex = 113;
        }

        // At the last tip, all next controls and the price are hidden.
        if (m_NowTipIndex >= maxTipIndex)
        {
            m_NextImage2.enabled = m_NextImage1.enabled = m_ConsumeText.enabled = false;
        }
        else
        {
            int checkTipIndex =(m_NowTipIndex + 1);
            // If the immediately next tip is owned, only the free next arrow (Next2) is shown.
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + checkTipIndex))
            {
                m_NextImage1.enabled = m_ConsumeText.enabled = false;
                m_NextImage2.enabled = true;
            }
            else if(checkTipIndex <= GameDataManager.Instance.StepNow)
            {
                // A later tip up to StepNow that is already unlocked gets the free Next2 arrow.
                for (; checkTipIndex <= GameDataManager.Instance.StepNow; checkTipIndex++)
                {
                    if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + checkTipIndex))
                    {
                        m_NextImage1.enabled = m_ConsumeText.enabled = false;
                        m_NextImage2.enabled = true;
                        return;
                    }
                }
                // After the loop, checkTipIndex is StepNow + 1, so this shows the price at index
                // StepNow, clamped to 2..maxTipIndex. That is the tip Btn_Next buys in this case.
                // For example, with current tip 4, StepNow 7 and nothing owned in 5..7, the price
                // shown is Infos[7].
                m_ConsumeText.text = string.Format("X {0}",m_TipConsume.Infos[Mathf.Clamp(checkTipIndex - 1,2,maxTipIndex)].Texts[1]);
                m_NextImage1.enabled = m_ConsumeText.enabled = true;
                m_NextImage2.enabled = false;
            }
            else
            {
                // Past StepNow, the price shown is for the next index itself, which matches
                // Btn_Next buying m_NowTipIndex + 1.
                m_ConsumeText.text = string.Format("X {0}", m_TipConsume.Infos[checkTipIndex].Texts[1]);
                m_NextImage1.enabled = m_ConsumeText.enabled = true;
                m_NextImage2.enabled = false;
            }
        }
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // Jumps to the first owned tip after the current one, up to StepNow.
        for (int i = (int)m_NowTipIndex + 1; i <= GameDataManager.Instance.StepNow; i++)
        {
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
            {
                ShowTip(i);
                return;
            }
        }
        int purchasedTip;
        // When behind StepNow, the purchase goes straight to StepNow and skips locked tips in
        // between. For example, with current 3 and StepNow 6, tip 6 is bought. Otherwise the next
        // index is bought.
        if (m_NowTipIndex < GameDataManager.Instance.StepNow)
        {
            purchasedTip = GameDataManager.Instance.StepNow;
        }
        else
        {
            purchasedTip = (int)m_NowTipIndex + 1;
        }

        if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + purchasedTip))
        {
            ShowTip(purchasedTip);
        }
        else
        {
            // When gold is short, the gold message window opens and neither unlock state nor gold
            // changes.
            if (GameDataManager.Instance.GoldCount < int.Parse(m_TipConsume.Infos[purchasedTip].Texts[1]))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
            }
            else
            {
                GameDataManager.Instance.SavePurchaseInfo("UnLockTip" + purchasedTip);
                GameDataManager.Instance.GoldCount -= int.Parse(m_TipConsume.Infos[purchasedTip].Texts[1]);
                ShowTip(purchasedTip);
            }
        }
    }
    public void Btn_Prev()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // Moves to the nearest owned lower index, stopping at 1. If none is owned, nothing
        // changes.
        for (int i = (int)m_NowTipIndex - 1; i > 0; i--)
        {
            if (GameDataManager.Instance.GetPurchaseInfo("UnLockTip" + i))
            {
                ShowTip(i);
                return;
            }
        }
    }
}
