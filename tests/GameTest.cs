using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh host and its own data folder; the scripts' static state is reset.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Host.Reset();
		GameProgress.MainQuest = 0;
		DZADSController.IsAdsEnabled = true;
		TargetActivePanel.inst = null;
		DZModalWindow.inst = null;
	}

	public void Dispose()
	{
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>The least world a player needs: content, floor, camera, the player and the UI panels.</summary>
	protected static GameObject World(Vector3 playerAt, Action more = null)
	{
		GameObject player = null;
		Host.Build(() => {
			Content.Assets();
			Content.Floor();
			Content.Camera(Vector3.zero);
			player = Content.Player(playerAt);
			Content.Ui();
			more?.Invoke();
		});
		return player;
	}

	protected static T Make<T>(string name, Vector3 position) where T : Component =>
		Content.Make(name, null, position, typeof(T)).GetComponent<T>();

	protected static int Count(string logLine) => System.Linq.Enumerable.Count(Host.Log, l => l == logLine);
}
