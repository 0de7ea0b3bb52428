// The start: runs the hub until the first catalogue game's start window is open.
using System;
using System.IO;
using Example;
using StandIn;

string work = Path.Combine(Path.GetTempPath(), "game-start");
if (Directory.Exists(work))
{
    Directory.Delete(work, true);
}
GameHost.Prepare(work);
Game.GameManager gm = GameHost.StartScene();
bool open = Engine.RunUntil(() => belnolor.WindowManager.Instance != null
    && belnolor.WindowManager.Instance.GetWindow<belnolor.Window_Start>(belnolor.WindowName.Window_Start) != null, 3000);
Console.WriteLine(open ? "BelnoLor's start window is open." : "BelnoLor's start window did not open.");
return open ? 0 : 1;
