// Stand-in for the Unity engine's Social API and the Play Games plug-in (GooglePlayGames.PlayGamesPlatform).
// Sign-in is not rebuilt: authentication and every report answer false; the platform UIs show nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		/// <summary>The platform in use; the Play Games stand-in unless another is set.</summary>
		public static ISocialPlatform Active
		{
			get { return active ?? (active = new GooglePlayGames.PlayGamesPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace GooglePlayGames
{
	/// <summary>The Play Games platform stand-in: the sign-in always refuses.</summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}

		readonly ILocalUser user = new LocalUser();

		/// <summary>Makes the Play Games platform the active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			var platform = new PlayGamesPlatform();
			UnityEngine.Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser { get { return user; } }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) { callback?.Invoke(false); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void SignOut() { }
	}
}
