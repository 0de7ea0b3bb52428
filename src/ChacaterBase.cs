/*
 * Base character: adds each frame's elapsed time to a timer that subclasses read and reset.
 */
using UnityEngine;

namespace belnolor
{
public class ChacaterBase : MonoBehaviour
{

    public ChacaterName m_ChacaterName;

    protected float m_timer;
    protected virtual void Update()
    {
        m_timer += Time.deltaTime;
    }
}
}
