/*
 * Two click handlers that each pass a fixed string id to UIRoot.Instance.ShowTop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game02
{
    public class BesideOfBed : BagPopBase
    {
        public void IClickBed()
        {
            UIRoot.Instance.ShowTop("2700");
        }

        public void IClickBelow()
        {
            UIRoot.Instance.ShowTop("2701");
        }
    }
}
