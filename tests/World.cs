using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game world started by the host in a fresh temporary folder (or a given one), driven by the
/// host's commands.
/// </summary>
internal sealed class World
{
	public readonly string DataPath;
	
	public World(string pDataPath = null)
	{
		DataPath = pDataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		GameWorld.Start(DataPath);
		Run("frames 5");
	}
	
	public string Run(params string[] pLines)
	{
		StringBuilder output = new StringBuilder();
		foreach (string line in pLines)
			output.Append(HostCommands.Run(line));
		return output.ToString();
	}
	
	public string State
	{
		get
		{
			return Run("state");
		}
	}
	
	// runs ten frames at a time until pDone holds or pMaxFrames have run
	public bool RunUntil(Func<bool> pDone, int pMaxFrames = 3000)
	{
		for (int frames = 0; !pDone() && frames < pMaxFrames; frames += 10)
			Run("frames 10");
		return pDone();
	}
	
	// taps the screen point of the component's collider
	public void Tap(Component pTarget)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(pTarget.GetComponent<Collider>().bounds.center);
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y));
	}
	
	public bool Logged(string pText)
	{
		return EngineHost.Log.Exists(pLine => pLine.Contains(pText));
	}
	
	public void AssertNoException()
	{
		Assert.DoesNotContain(EngineHost.Log, pLine => pLine.Contains("Exception"));
	}
	
	#region Routes
	
	public World ToDress()
	{
		Run("frames 30", "click Main_Start", "frames 150");
		return this;
	}
	
	// past the dress steps: the runway on a first pass, the photo booth after
	public World PastDressSteps()
	{
		Run("click Common_Next", "frames 60", "click Common_Next", "frames 60", "click Common_Next", "frames 150");
		return this;
	}
	
	// a first pass: the runway, its back key to the studio, whose flow ends in the photo booth
	public World ToPhotoBooth()
	{
		ToDress().PastDressSteps();
		Run("frames 30", "back");
		RunUntil(() => State.Contains("scene: Photo_ImageCamera"), 900);
		Run("frames 60");
		return this;
	}
	
	#endregion
}
