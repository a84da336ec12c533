// Does the host's part that the Maze scene would do: generates a maze and reads its hints.
using System;
using System.Linq;

int size = args.Length > 0 ? int.Parse(args[0]) : 10;
var maze = MazeGenerator.Generate(size);

Console.WriteLine($"exit: ({maze.iExit}, {maze.jExit})");

int width = maze.hints.SelectMany(column => column).Max(hint => hint.Length) + 1;
for (int j = 0; j < size; j++)
{
    var line = string.Empty;
    for (int i = 0; i < size; i++)
    {
        line += maze.GetHint(i, j).PadLeft(width);
    }
    Console.WriteLine(line);
}
