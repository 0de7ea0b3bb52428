/*
 * Base for characters: holds a name value and adds each frame's delta time to m_timer.
 */
using UnityEngine;

namespace Game02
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
