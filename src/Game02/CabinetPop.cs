/*
 * A popup whose GetWater object is switched on by GetWaterFuction and switched off again whenever
 * the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game02
{
	public class CabinetPop : PopBase
	{
        public GameObject GetWater;
        public CabinetPop()
		{

		}

        public void GetWaterFuction()
        {
            GetWater.SetActive(true);
        }

        public override void Close()
        {
            GetWater.SetActive(false);
            base.Close();
        }


    }

}
