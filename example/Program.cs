// The start: runs the hub until the first catalogue game's start window is open.
using System;
using System.IO;
using Example;

string work = Path.Combine(Path.GetTempPath(), "game-start");
if (Directory.Exists(work))
{
    Directory.Delete(work, true);
}
GameHost.Prepare(work);
Game.GameManager gm = GameHost.StartScene();
bool open = GameHost.RunUntilStartWindow();
Console.WriteLine(open ? "BelnoLor's start window is open." : "BelnoLor's start window did not open.");
return open ? 0 : 1;
