// The player: plays the host's part for the game's scripts (there is no Unity here). It builds the
// scenes that the scripts load by name, opens StartScene and takes typed commands from standard
// input, one a line, until quit, Application.Quit or the end of input.
using UnityEngine;

Player.Start();
string line;
while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null && line.Trim() != "quit")
{
    Player.Run(line);
}
Application.Quit();
