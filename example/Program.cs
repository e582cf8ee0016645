using System;
using GARTADOR.Example;
using UnityEngine;

// The start: loads the level and plays it from commands on standard input, one a line.
var gameConsole = new GameConsole(Level.Load());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0)
    {
        continue;
    }
    Console.WriteLine(gameConsole.Run(line));
    if (Application.HasQuit)
    {
        Console.WriteLine("The game quit.");
        return 0;
    }
}
return 0;
