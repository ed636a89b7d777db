// Test helper: a fresh game for each test (new keys file, statics as at app start), driven
// through the example's commands; what the game prints is kept in Output.
using System;
using System.IO;
using System.Linq;
using TalroDor.social;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static bool registered;
	static int errorsBefore;
	public static StringWriter Output = new StringWriter();

	public static void Fresh(int seed = 1)
	{
		if (!registered) {
			Scenes.Register();
			registered = true;
		}
		// Answers still due from the last test (an ad) arrive now, before the keys are replaced.
		Host.Step();
		MNPopup.Answer("dismiss");
		PlayerPrefs.UseFile(Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.json"));
		GameSystem.gameLevel = 1;
		GameSystem.gameLoop = GameSystem.freshStart = false;
		GameSystem.heightScore = GameSystem.bonusScore = 0;
		HornCherbProjectile.effectStatus = false;
		Bubble.reactToPlayer = true;
		LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED = false;
		Time.timeScale = 1;
		UnityEngine.Random.InitState(seed);
		Output = new StringWriter();
		Console.SetOut(Output);
		errorsBefore = Host.Errors.Count;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Assert.True(Commands.Execute(c, Output), c);
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static string Text(string name) => Get<Text>(name).text;
	public static int Count<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Length;
	public static Transform Skeleton => GameObject.Find("Skeleton").transform;
	public static PlayerController Player => UnityEngine.Object.FindObjectOfType<PlayerController>();
	public static Exception[] Errors => Host.Errors.Skip(errorsBefore).ToArray();

	/// <summary>Runs frames until the condition holds, at most the given seconds; true if it did.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Time.fixedDeltaTime; i++) {
			if (condition())
				return true;
			Host.Step();
		}
		return condition();
	}
}
