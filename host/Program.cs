using System;
using System.IO;

/// <summary>The start: a game made for an engine has no Main, so this plays the engine's part.</summary>
static class Program
{
	/// <summary>Usage: Host [script]: commands from the script file, else from standard input. The saves and settings
	/// go to the folder in GAME_DATA, else to game-save in the temp folder.</summary>
	static void Main(string[] args)
	{
		HostRunner.Boot(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "game-save"));
		using var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		HostRunner.Run(input);
	}
}
