/*
 * Picture popup that saves M8LookPicture the first time it opens, then opens the way any
 * BagPopBase does.
 */
using UnityEngine;

namespace Game02
{
	/// <summary>
	/// 画
	/// </summary>
	public class Picture : BagPopBase
	{
		public override void Btn_Open ()
		{
            if (!GameDataManager.GetOpreationData("M8LookPicture"))
		    {
                GameDataManager.SaveOperationData("M8LookPicture");
		    }
			base.Btn_Open();
		}
	}
}
