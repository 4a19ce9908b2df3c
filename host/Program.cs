using System;
using System.IO;

/// <summary>The start: a game made for an engine has no Main, so this plays the engine's part.</summary>
static class Program
{
	/// <summary>Usage: Host [script] — commands from the script file, else from standard input. GAME_DATA sets the save folder.</summary>
	static void Main(string[] args)
	{
		HostRunner.Boot(Environment.GetEnvironmentVariable("GAME_DATA") ?? "save");
		using var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		HostRunner.Run(input);
	}
}
