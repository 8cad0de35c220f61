// The start: does the engine's part for the game's scripts and plays them from typed commands,
// one a line on standard input.
using System;

Console.WriteLine(Game.Start());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
    {
        continue;
    }
    Console.WriteLine($"> {line.Trim()}");
    try
    {
        Console.WriteLine(Game.Run(line));
    }
    catch (Exception exception)
    {
        Console.WriteLine($"error: {exception.Message}");
    }
}
