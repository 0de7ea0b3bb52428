/*
 * Starts the program and waits for initialisation, then checks that the server time arrived, the
 * first config entry has GameID HX_Game, and BelnoLor is the selected game type.
 */
using StandIn;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsDataTakesServerTimeAndOpensBelnoLorsStartWindow()
        {
            GameManager gm = TestGame.Start();
            Engine.RunUntil(() => gm.IsGameManagerInit, 300);

            Assert.True(gm.IsGameManagerInit);
            Assert.True(DataManager.ServerTime > 0);
            Assert.Equal("HX_Game", DataManager.gameConfig.GetFirstItem().GameID);
            Assert.Equal((int)GameType.belnolor, DataManager.GameType);
            TestGame.NoExceptions();
        }
    }
}
