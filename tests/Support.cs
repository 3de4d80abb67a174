// Starts the host the way Program.Main does, each test in a fresh data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Support
{
	/// <summary>Starts the program in a new empty data folder and returns the folder.</summary>
	public static string Start()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Program.Start(dir);
		return dir;
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
	}
}
