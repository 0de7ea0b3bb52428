using DG.Tweening;
using UnityEngine.UI;
namespace Game02
{

    public class Mission4 : MissionBase
    {
        
        public override void InitOperation()
        {
            base.InitOperation();
            // Starts dialogue "5" when the mission initialises.
            Window_Chat.ChargeStartChat("5", true);
        }

        //进入下一关
        public void Btn_Next()
        {
            // Jumps straight to mission index 4 in the game manager.
            GameManager.Instance.GoTo(4, true);
        }
    }
}
