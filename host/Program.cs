using System;
using System.IO;

// The start: plays the Unity player. Loads the Frontend scene, then reads commands, one a line, from
// the file given as the first argument or from standard input (see README.md for the commands),
// until the input ends or the game quits (Application.Quit).
public static class Program
{
	public static int Main(string[] args)
	{
		GameHost host = new GameHost(null, Console.WriteLine);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null && !UnityEngine.EngineHost.QuitRequested)
		{
			host.Exec(line);
		}
		return 0;
	}
}
