using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: engine, stand-ins, preferences and the scripts' statics emptied.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		PlayerLoop.Reset();
		UnityEngine.Random.InitState(7);
		MenuManager.playCount = MenuManager.prevCoins = MenuManager.tutLevel = 0;
		PlayerController.finishGameCount = 1;
		CoinsAdsManager.generalObs = CoinsAdsManager.tooClose = CoinsAdsManager.nearMiss = 0;
		Scenes.Register();
		Console.SetOut(output);
	}

	/// <summary>A script's exception is printed and the frame goes on, so a test fails on it here.</summary>
	public void Dispose()
	{
		Console.SetOut(console);
		Assert.DoesNotContain("error:", output.ToString());
	}

	/// <summary>Loads the scene the host builds, as the loads in the scripts do, and runs a first frame.</summary>
	protected void Open(string scene)
	{
		PlayerLoop.Boot(scene);
		PlayerLoop.Frame();
	}

	protected static void Run(params string[] commands) => Array.ForEach(commands, Host.Run);

	protected static T Find<T>() where T : Component => Host.Active<T>().Find(c => true);

	protected static UnityEngine.UI.Text Text(string name) => Host.Active<UnityEngine.UI.Text>().Find(t => t.gameObject.name == name);

	protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	protected static string RepoFile(string path, [CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), "..", path);
}
