// Stand-in for UnityEngine.EventSystems' EventTrigger (the Unity engine is not available here).
namespace UnityEngine.EventSystems
{
    // Named only; its entries are prefab data.
    public class EventTrigger : MonoBehaviour
    {
    }
}
