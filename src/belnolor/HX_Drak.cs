using UnityEngine;
using UnityEngine.UI;

namespace belnolor
{
    /// <summary>
    /// The lightning overlay of the start screen (Resources prefab "Drak"); Window_Start flashes
    /// m_Flash.
    /// </summary>
    public class HX_Drak : MonoBehaviour
    {
        public Image m_Flash;
    }
}
