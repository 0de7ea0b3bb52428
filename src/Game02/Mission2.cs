/*
 * Starts chat "2" when the mission initializes. Its next button calls GameManager.GoTo(2, true)
 * and then sets IsCompleteTwoMission.
 */
using DG.Tweening;

namespace Game02
{
    public class Mission2 : MissionBase
    {
        public override void Init(MissionName Name)
        {
            base.Init(Name);
            Window_Chat.ChargeStartChat("2", true);
        }

        public void Btn_Next()
        {
            GameManager.Instance.GoTo(2, true);
            GameDataManager.IsCompleteTwoMission = true;
        }
    }
}
