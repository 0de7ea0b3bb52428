/*
 * Makes each tail RectTransform sway with an endless punch-rotation tween. The tweens are built
 * once in Start and kept alive, resumed when the object is enabled and paused when it is disabled.
 */
using UnityEngine;
using DG.Tweening;

namespace belnolor
{
public class ChBaiHu :ChacaterBase
{

    public RectTransform[] m_TailTrans;

    void Start()
    {

        for (int i = 0; i < m_TailTrans.Length; i++)
        {
            // Integer Random.Range excludes its maximum, so the duration here is 4 or 5 seconds.
            // SetAutoKill(false) keeps the tween alive for DOPlayForward and DOPause.
            m_TailTrans[i].DOPunchRotation(new Vector3(Random.Range(10, 20), Random.Range(2, 5),Random.Range(2,4)), Random.Range(4,6), 0, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
       
    }

    private void OnEnable()
    {
        for (int i = 0; i < m_TailTrans.Length; i++)
        {
            m_TailTrans[i].DOPlayForward();
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < m_TailTrans.Length; i++)
        {
            m_TailTrans[i].DOPause();
        }
    }
}
}
