// Starts the game: builds the scene, runs its first frame and reads the user's commands, one a line.
using System;

Scene.Build();
UnityEngine.EngineHost.Frame();
Console.WriteLine(Scene.Command("help"));
string line;
while ((line = Console.ReadLine()) != null)
{
    var output = Scene.Command(line);
    if (output != "") Console.WriteLine(output);
}
