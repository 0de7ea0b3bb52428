/*
 * Saves the "M8LookFloor" operation flag the first time this pop opens, then opens it normally.
 */
using UnityEngine;

namespace Game02
{
	public class FloorPop:BagPopBase
	{
        public override void Btn_Open()
        {
            if(!GameDataManager.GetOpreationData("M8LookFloor"))
            {
                GameDataManager.SaveOperationData("M8LookFloor");
            }
            base.Btn_Open();
        }
    }
}
