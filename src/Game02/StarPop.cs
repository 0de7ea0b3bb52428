/*
 * Calls ShowTop with "21202" each time this popup opens, before the base opening runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
   public class StarPop:PopBase
    {
        public override void Btn_Open()
        {
            UIRoot.Instance.ShowTop("21202");
            base.Btn_Open();
        }
    }
}
