/*
 * Blinks a character's eye on a random cooldown. The inherited timer runs up each frame. Once it
 * reaches m_winkCD, Update resets it, picks a new cooldown from 1 to 2.5 seconds and starts Wink,
 * which steps the sprites forward and then back. Disabling the object restores the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace belnolor
{
public class ChXXYDemon : ChacaterBase
{
    public Image m_EyeImage;

    public Sprite[] m_EyeSprites;

    public float m_WinkInterval;

    float m_winkCD = 3;
    protected override void Update()
    {
        base.Update();
        if (m_timer >= m_winkCD)
        {
            m_timer = 0;
            m_winkCD = UnityEngine.Random.Range(1f, 2.5f);
            StartCoroutine(Wink());
        }
    }

    void OnDisable()
    {
        m_EyeImage.sprite = m_EyeSprites[0];
    }

    IEnumerator Wink()
    {
        int index = 0;
        for (; index < m_EyeSprites.Length; index++)
        {
            m_EyeImage.sprite = m_EyeSprites[index];
            yield return new WaitForSeconds(m_WinkInterval);
        }
        // After the forward loop, index equals Length, so this step starts the backward pass on
        // the last sprite, which then shows for two intervals.
        index--;

        for (; index >= 0; index--)
        {
            m_EyeImage.sprite = m_EyeSprites[index];
            yield return new WaitForSeconds(m_WinkInterval);
        }
    }
}
}
