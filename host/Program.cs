using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Starts the game on the data folder of GAME_DATA_PATH (else ./run-data), then runs the commands read
/// from standard input, one a line, until the input ends or the game quits.
/// </summary>
internal static class Program
{
	private static void Main()
	{
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (string.IsNullOrEmpty(dataPath))
			dataPath = Path.Combine(Directory.GetCurrentDirectory(), "run-data");
		
		GameWorld.Start(dataPath);
		HostCommands.Run("frames 5");
		
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			Console.Write(HostCommands.Run(line));
		}
		Application.Quit();
	}
}
