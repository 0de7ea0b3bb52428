// Stand-in for UnityEngine.Events' UnityAction, UnityEventBase and UnityEvent (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    // Holds the runtime listeners; Invoke calls them in the order they were added.
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public override void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke()
        {
            // A copy, so a listener may add or remove listeners while it runs.
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }
}
