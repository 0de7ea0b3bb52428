/*
 * Plays a per-image flipbook loop. Every 0.08 s, each image in m_MyImage either shows the next
 * frame of one of the first two RainInfo sequences or stays hidden for a random idle count. Three
 * parallel arrays, sized in Awake, hold each image's type, frame counter and end count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
/// <summary>
/// 下雨的图片
/// </summary>
public class RainAnim : MonoBehaviour
{
    public Image[] m_MyImage;				//自身的图片
    public RainInfo[] m_Rains;				//随机下雨的图片

    int[] m_RainType;						//随机下雨的图片类型
    int[] m_RainIndex;						//图片的index
    int[] m_MaxIndex;						//随机一个index值，到达这个值说明完成，不完成这页图片就不会切换

    void Awake()
    {
        m_RainType = new int[m_MyImage.Length];
        m_RainIndex = new int[m_MyImage.Length];
        m_MaxIndex = new int[m_MyImage.Length];

    }

    void OnEnable()
    {
        // This starts a fresh coroutine on each enable. The counters are fields, so each image
        // resumes where it stopped.
        StartCoroutine(Rain());
    }

    IEnumerator Rain()
    {
        while (true)
        {
            for (int i = 0; i < m_MyImage.Length; i++)
            {
                // On the first tick, every counter is zero and type 0 is below 2, so each image
                // starts in the hidden idle branch.
                if (m_RainIndex[i] >= m_MaxIndex[i]) //当前动画完成的话
                {
                    if (m_RainType[i] >= 2)			//跟换下雨类型
                    {
                        // The integer overload returns 0 or 1, so m_Rains needs at least two
                        // entries.
                        m_RainType[i] = Random.Range(0, 2); //还是下雨
                        // Plays frames 0 and 1, so each used sequence needs at least two sprites.
                        m_MaxIndex[i] = 2;
                        m_MyImage[i].enabled = true;
                    }
                    else
                    {
                        m_RainType[i] = 3;
                        // Hides the image for about 0 to 39 ticks of 0.08 s. With a count of 5,
                        // the index reaches 5 on the fifth tick and rain resumes.
                        m_MaxIndex[i] = Random.Range(0, 40);         //发呆时间
                        m_MyImage[i].enabled = false;
                    }

                    m_RainIndex[i] = 0;
                }
                // Type 3 marks idle, so no sprite is read then.
                if (m_RainType[i] < 2)
                {
                    m_MyImage[i].sprite = m_Rains[m_RainType[i]].m_RainSprites[m_RainIndex[i]];
                }
                m_RainIndex[i]++;
            }
            yield return new WaitForSeconds(0.08f);
        }
    }
}

/// <summary>
/// One rain animation: its frames in order.
/// </summary>
[System.Serializable]
public class RainInfo
{
    public Sprite[] m_RainSprites;
}
}
