using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene that host/ builds, on a saved-prefs file of the test's own, and plays the
/// player's typed commands through the host's own interpreter.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "test.prefs");

	protected SceneTest()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(prefs));
		Start();
	}

	/// <summary>Starts the game (again) on this test's prefs file, as running the host does.</summary>
	protected void Start(Action beforeBuild = null)
	{
		EngineHost.Reset();
		PlayerPrefs.SetPath(prefs);
		beforeBuild?.Invoke();
		GameScene.Build();
		EngineHost.Run(0.5f);
	}

	/// <summary>Plays typed commands, one a line.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
			Program.Execute(line);
	}

	/// <summary>What the "screen" command prints.</summary>
	protected string Screen()
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { Program.Execute("screen"); } finally { Console.SetOut(old); }
		return sw.ToString();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(Path.GetDirectoryName(prefs), true); } catch (IOException) { }
	}
}
