/*
 * Empty component with no fields or methods of its own.
 */
using UnityEngine;

namespace Game02
{
    public class Key : MonoBehaviour
    {

       
    }
}
