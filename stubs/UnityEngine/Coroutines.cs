// Stand-in for UnityEngine's Coroutine, yield instructions and AsyncOperation (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine (StartCoroutine's result); StandIn.Engine steps it.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }

    // Waits that many seconds of scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // Resumes at the end of the current frame, after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // An operation that finishes later; a coroutine that yields it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;

        public virtual bool isDone => m_IsDone;

        // For subclasses that finish by being told so.
        protected internal void SetDone()
        {
            m_IsDone = true;
        }
    }
}
