// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Social (Game Center). There is no Game Center here: sign-in succeeds only for the player named by the
// setting GAMECENTER_USER (environment variable), else calls back false; reports call back false, loads call back with nothing.
using System;
using UnityEngine.SocialPlatforms;
namespace UnityEngine
{
    public static class Social {
        public static ILocalUser localUser => Active.localUser; public static ISocialPlatform Active = new LocalPlatform();
        public static void ReportScore(long s, string b, Action<bool> cb) { cb?.Invoke(false); } public static void ReportProgress(string a, double p, Action<bool> cb) { cb?.Invoke(false); }
        /// <summary>
        /// Both calls do nothing here; in Unity they open the platform's leaderboard or
        /// achievements view.
        /// </summary>
        public static void ShowLeaderboardUI() {} public static void ShowAchievementsUI() {}
        public static void LoadScores(string b, Action<IScore[]> cb) { cb?.Invoke(new IScore[0]); } public static void LoadAchievements(Action<IAchievement[]> cb) { cb?.Invoke(new IAchievement[0]); }
        public static ILeaderboard CreateLeaderboard() { return new LocalLeaderboard(); }
    }
    internal class LocalPlatform : ISocialPlatform { public ILocalUser localUser { get; } = new LocalUser(); }
    internal class LocalUser : ILocalUser {
        string m_player = "";
        public string userName => m_player; public string id => m_player; public bool isFriend => false; public UserState state => authenticated ? UserState.Online : UserState.Offline; public Texture2D image => null;
        public void Authenticate(Action<bool> cb) {
            m_player = Environment.GetEnvironmentVariable("GAMECENTER_USER") ?? "";
            Debug.Log(authenticated ? "Game Center: signed in as " + m_player : "Game Center: sign-in asked, not signed in"); cb?.Invoke(authenticated);
        }
        public void LoadFriends(Action<bool> cb) { cb?.Invoke(false); }
        public IUserProfile[] friends => new IUserProfile[0]; public bool authenticated => m_player != ""; public bool underage => false;
    }
    internal class LocalLeaderboard : ILeaderboard {
        public string id { get; set; } = ""; public UserScope userScope { get; set; } public SocialPlatforms.Range range { get; set; } = new SocialPlatforms.Range(1, 10); public TimeScope timeScope { get; set; } = TimeScope.AllTime;
        public bool loading => false; public IScore localUserScore => null; public uint maxRange => 0; public IScore[] scores => new IScore[0]; public string title => "";
        /// <summary>
        /// SetUserFilter ignores the ids it gets; in Unity it limits the scores loaded to those
        /// users.
        /// </summary>
        public void SetUserFilter(string[] ids) {} public void LoadScores(Action<bool> cb) { cb?.Invoke(false); }
    }
}
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } UserState state { get; } Texture2D image { get; } }
    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> cb); void LoadFriends(Action<bool> cb); IUserProfile[] friends { get; } bool authenticated { get; } bool underage { get; } }
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public interface IScore { string leaderboardID { get; set; } long value { get; set; } string userID { get; } int rank { get; } string formattedValue { get; } DateTime date { get; } void ReportScore(Action<bool> cb); }
    public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } bool hidden { get; } DateTime lastReportedDate { get; } void ReportProgress(Action<bool> cb); }
    public interface ILeaderboard { string id { get; set; } UserScope userScope { get; set; } Range range { get; set; } TimeScope timeScope { get; set; } bool loading { get; } IScore localUserScore { get; } uint maxRange { get; } IScore[] scores { get; } string title { get; } void SetUserFilter(string[] ids); void LoadScores(Action<bool> cb); }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }
    public struct Range { public int from, count; public Range(int f, int c) { from = f; count = c; } }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}
