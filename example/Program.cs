using System;
using UnityEngine;

// The start: does the engine's part. It registers the three scenes, loads the splash, runs its first frame and plays
// them from commands typed one a line (see README.md) until the input ends, quit, or the game quits.
Scenes.Register();
Engine.Load(0);
Engine.Step(Commands.FrameSeconds);
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Engine.Out.WriteLine("> " + line.Trim());
    Commands.Run(line);
}
