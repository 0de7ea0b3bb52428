/*
 * One slot in a tip list. Each of four setup calls sets the sprite and shows the object.
 * InitPendect and InitTip(Sprite) hide the price, and InitTip(Sprite, int) shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipItem : MonoBehaviour
{
    public Image m_Image;
    public Image m_GoldBg;
    public Text m_ConsumeText;
    public Button m_Button;

    public void InitPendect(Sprite Sprite)
    {
        m_Image.sprite = Sprite;
        m_Image.raycastTarget = true;
        m_ConsumeText.enabled = false;
        m_GoldBg.enabled = false;
        gameObject.SetActive(true);
    }

    public void InitTip(Sprite Sprite, int Num)
    {
        m_Image.sprite = Sprite;
        m_Image.raycastTarget = true;
        m_ConsumeText.text = Num.ToString();
        m_GoldBg.enabled = m_ConsumeText.enabled = true;
        gameObject.SetActive(true);
    }
    public void InitTip(Sprite Sprite)
    {
        m_Image.sprite = Sprite;
        m_Image.raycastTarget = true;
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
        gameObject.SetActive(true);
    }

    public void Lock(Sprite Sprite)
    {
        m_Image.sprite = Sprite;
        // Lock stops the image catching raycasts, so clicks on it pass through.
        m_Image.raycastTarget = false;
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
        gameObject.SetActive(true);
    }

}
