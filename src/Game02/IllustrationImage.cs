/*
 * Holds per-illustration settings, such as subtitle ids and background flags, and grabs the
 * attached UI Image at startup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02 {
    public class IllustrationImage : MonoBehaviour
    {
        public string[] m_subtitleId;

        public Image m_image;

        public bool isTitleBgBig;

        public bool isBlackBgColor;

        // Use this for initialization
        void Start()
        {
            // Replaces any Image assigned in the Inspector with the one on this GameObject.
            m_image = GetComponent<Image>();
        }

    }
}
