// Stand-in for UnityEngine.EventSystems' UIBehaviour (the Unity engine is not available here).
namespace UnityEngine.EventSystems
{
    // Base of the UI components; objects carrying one get a RectTransform.
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
