/*
 * One grid cell of the colour-flood game. It holds its colour type, its grid index in colorId, and
 * whether it has been scored yet. SetType both stores the colour and tints the Image on the same
 * object, while SetImage and SetHide act on a separate icon image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class PCMChunkObject : MonoBehaviour
    {
        public PCM_CHUNK_COLOR_TYPE m_colorType;

        public int colorId;

        public bool m_isNew = true;

        public Image m_iconImage;

        /// <summary>
        /// Order matters: PCM15Game casts map values and button indexes to this enum and uses the
        /// same numbers to index its sprite array.
        /// </summary>
        public enum PCM_CHUNK_COLOR_TYPE
        {
            PCM_CHUNK_COLOR_RED,
            PCM_CHUNK_COLOR_GREEN,
            PCM_CHUNK_COLOR_PINK,
            PCM_CHUNK_COLOR_YELLOW,
            PCM_CHUNK_COLOR_BLUE,
            PCM_CHUNK_COLOR_CHOCOLATE
        }

        public void SetType(PCM_CHUNK_COLOR_TYPE type)
        {
            m_colorType = type;
            switch (m_colorType)
            {
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_RED:
                    GetComponent<Image>().color = Color.red;
                    break;
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_GREEN:
                    GetComponent<Image>().color = Color.green;
                    break;
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_PINK:
                    GetComponent<Image>().color = Color.magenta;
                    break;
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_YELLOW:
                    GetComponent<Image>().color = Color.yellow;
                    break;
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_BLUE:
                    // Blue uses the custom colour (0, 202, 255), and chocolate is tinted grey.
                    GetComponent<Image>().color = new Color32(0, 202, 255, 255);
                    break;
                case PCM_CHUNK_COLOR_TYPE.PCM_CHUNK_COLOR_CHOCOLATE:
                    GetComponent<Image>().color = Color.grey;
                    break;
            }
        }

        public void SetImage(Sprite sprite)
        {
            m_iconImage.sprite = sprite;
        }

        public void SetHide()
        {
            m_iconImage.Hide();
        }
    }
}
