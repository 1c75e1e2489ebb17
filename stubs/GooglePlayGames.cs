// Stand-in for the Google Play Games sign-in and leaderboard SDK. Its local user signs in when
// asked, ReportScore keeps each board's best score here, and ShowLeaderboardUI prints the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform {
		public static bool DebugLogEnabled;
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		/// <summary>Makes this platform Social.Active.</summary>
		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (!best.ContainsKey(board) || score > best[board]) {
				best[board] = score;
			}
			Console.WriteLine("[PlayGames] score " + score + " reported to " + board);
			callback(true);
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("[PlayGames] leaderboard " + board + ": best " + (best.ContainsKey(board) ? best[board] : 0));
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				Console.WriteLine("[PlayGames] signed in");
				callback(true);
			}
		}
	}
}
