/*
 * Popup with no behaviour beyond what BagPopBase provides.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class PC_M16Fiction : BagPopBase
    {
    }
}
