using belnolor;
using StandIn;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    using GameManager = belnolor.GameManager;
    using MissionName = belnolor.MissionName;
    using UIRoot = belnolor.UIRoot;
    using WindowManager = belnolor.WindowManager;
    using WindowName = belnolor.WindowName;

    public class BelnoLorSceneExplore
    {
        readonly ITestOutputHelper o;
        public BelnoLorSceneExplore(ITestOutputHelper x) { o = x; }

        [Fact]
        public void Drive()
        {
            TestGame.Start();
            GameManager.Instance.StartMission(MissionName.Mission1);
            Engine.RunFrames(10);
            Mission1 m = (Mission1)MissionManager.Instance.m_MissionNow;
            var chat = WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
            var guide = UIRoot.Instance.m_Guide;
            string last = "";
            for (int i = 0; i < 400; i++)
            {
                Engine.Frame();
                if (chat.m_IsChatting) { o.WriteLine(i + " chat " + chat.m_ContentText.text); while (chat.m_IsChatting) chat.Btn_ContentClick(); }
                else if (guide.gameObject.activeSelf) { o.WriteLine(i + " guide " + guide.m_OperationName); guide.Complete(); }
                else if (i % 50 == 49 && UIRoot.Instance.m_PanelCloseStacks.Count > 0) { o.WriteLine(i + " close panel"); UIRoot.Instance.ClosePanel(); }
                if (i == 200) { GameDataManager.Instance.SaveOperationData("DrawM1Paint"); GameDataManager.Instance.SaveOperationData("GetM2YanTai"); GameDataManager.Instance.SaveOperationData("GetM1XuanPaper"); GameDataManager.Instance.SaveOperationData("GetM3InkStick"); }
                if (i == 300) { GameDataManager.Instance.SaveOperationData("WatchChat17"); typeof(GameDataManager).GetField("m_IsEndTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameDataManager.Instance, true); }
            }
            o.WriteLine("now " + MissionManager.Instance.m_MissionNow.m_MissionName + " gold " + GameDataManager.Instance.GoldCount + " first " + GameDataManager.Instance.IsFirstIn);
            foreach (var e in Engine.Exceptions) o.WriteLine(e.ToString());
        }
    }
}
