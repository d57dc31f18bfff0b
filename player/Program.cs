// The player: starts the game on scene "Map", then runs the commands read from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Game.Start(null);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Game.Command(line);
		}
	}
}
