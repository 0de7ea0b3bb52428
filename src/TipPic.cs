/*
 * Shows a sprite and sets the fitter's ratio to the width over the height of its texture rect,
 * e.g. 300x150 gives 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPic : MonoBehaviour
{
    public Image m_Image;
    public AspectRatioFitter m_Fitter;

    public void Init(Sprite Sprite)
    {
        m_Image.sprite = Sprite;

        m_Fitter.aspectRatio = Sprite.textureRect.width / Sprite.textureRect.height;

        gameObject.SetActive(true);
    }
}
