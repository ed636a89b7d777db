// Stand-in for Unity's Social platform (the leaderboards): sign-in succeeds, reported scores are
// kept per board, and the board UI prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!boards.ContainsKey(board ?? ""))
				boards[board ?? ""] = new List<long>();
			boards[board ?? ""].Add(score);
			callback?.Invoke(true);
		}

		/// <summary>Host only: the scores reported to a board.</summary>
		public static IReadOnlyList<long> Scores(string board) => boards.TryGetValue(board, out var s) ? s : new List<long>();

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("[leaderboards]" + (boards.Count == 0 ? " no scores yet" : ""));
			foreach (var b in boards)
				Console.WriteLine($"  {b.Key}: {string.Join(", ", b.Value.OrderByDescending(s => s))}");
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Console.WriteLine("[social] signed in");
				callback?.Invoke(true);
			}
		}
	}
}
