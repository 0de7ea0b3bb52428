// The tests' start: each test lays the engine anew in its own data folder and runs the program's start.
using System;
using System.IO;
using Example;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestGame
    {
        /// <summary>A new, empty data folder (persistent data and the resource server's files).</summary>
        public static string Prepare()
        {
            string work = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            GameHost.Prepare(work);
            return work;
        }

        /// <summary>Runs the program's start in a new data folder until BelnoLor's start window is open.</summary>
        public static GameManager Start()
        {
            Prepare();
            GameManager gm = GameHost.StartScene();
            Assert.True(GameHost.RunUntilStartWindow(), "BelnoLor's start window did not open");
            return gm;
        }

        /// <summary>Fails on any exception the program threw inside the frame loop.</summary>
        public static void NoExceptions()
        {
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
