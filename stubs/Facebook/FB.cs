// Stand-in for the Facebook SDK (a sign-in service): one local user, Graph calls served from
// memory. Init calls back at once; login signs the local user in; "me/scores" keeps the score
// posted, "{appId}/scores" lists the scores posted, "me/photos" takes the upload; a share posts
// as shown and an app request goes to the ids given, as a user who adds nothing more. Answers come
// on the next frame, as from a network.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { string PostId { get; } }

	class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public string RawResult { get { return Error ?? JsonSerializer.Serialize(ResultDictionary); } }
		public string PostId { get { return ResultDictionary.TryGetValue("id", out object id) ? (string)id : null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public List<string> Permissions { get; } = new List<string>();
	}

	public static class FB
	{
		const string userId = "100001";
		const string userName = "Local Player";
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static int nextId = 1;

		/// <summary>
		/// A fixed id here, where the SDK takes the app id from the project's Facebook settings.
		/// </summary>
		public static string AppId { get { return "local-app"; } }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		/// <summary>The photos uploaded to "me/photos", by id (host-facing, for checks).</summary>
		public static readonly Dictionary<string, WWWForm> photos = new Dictionary<string, WWWForm>();

		/// <summary>
		/// Calls onInitComplete before returning and ignores onHideUnity and authResponse, so no
		/// hide-Unity call ever comes, unlike the SDK when its dialogs cover the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
		/// <summary>
		/// No login dialog and no cancel: the fixed user is signed in and every permission asked
		/// for is granted and merged with earlier ones, where the SDK lets the user decline.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (AccessToken.CurrentAccessToken == null) AccessToken.CurrentAccessToken = new AccessToken { UserId = userId };
			foreach (string p in permissions)
				if (!AccessToken.CurrentAccessToken.Permissions.Contains(p)) AccessToken.CurrentAccessToken.Permissions.Add(p);
			Result r = new Result();
			r.ResultDictionary["user_id"] = userId;
			r.ResultDictionary["granted_permissions"] = string.Join(",", AccessToken.CurrentAccessToken.Permissions);
			Answer(callback, r);
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		/// <summary>
		/// No request dialog: filters, excludeIds, maxRecipients, data and title are ignored.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Result r = LoggedIn();
			if (r.Error == null)
			{
				r.ResultDictionary["request"] = (nextId++).ToString();
				if (to != null) r.ResultDictionary["to"] = string.Join(",", to);
			}
			Answer(callback, r);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Result r = LoggedIn();
			if (r.Error == null) r.ResultDictionary["id"] = userId + "_" + nextId++;
			Answer(callback, r);
		}

		/// <summary>
		/// Only the score queries are served; any other query gets an error instead of a server
		/// answer.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			Result r = LoggedIn();
			if (r.Error != null) { }
			else if (query == "me/scores" && method == HttpMethod.POST) { scores[userId] = long.Parse(formData["score"]); r.ResultDictionary["success"] = true; }
			else if (query == "me/scores" && method == HttpMethod.GET) r.ResultDictionary["data"] = ScoreList(userId);
			else if (query == AppId + "/scores" && method == HttpMethod.GET) r.ResultDictionary["data"] = ScoreList(null);
			else r.Error = "unsupported request " + method + " " + query;
			Answer(callback, r);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Result r = LoggedIn();
			if (r.Error == null && query == "me/photos" && method == HttpMethod.POST && formData.files.ContainsKey("image"))
			{
				string id = (nextId++).ToString();
				photos[id] = formData;
				r.ResultDictionary["id"] = id;
			}
			else if (r.Error == null) r.Error = "unsupported request " + method + " " + query;
			Answer(callback, r);
		}

		internal static void Reset() { AccessToken.CurrentAccessToken = null; scores.Clear(); photos.Clear(); }

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null) EngineHost.NextFrame(() => callback(result));
		}

		static Result LoggedIn() { return new Result { Error = IsLoggedIn ? null : "not logged in" }; }

		static List<object> ScoreList(string onlyUser)
		{
			List<object> list = new List<object>();
			foreach (var s in scores)
				if (onlyUser == null || s.Key == onlyUser)
					list.Add(new Dictionary<string, object> { { "score", s.Value }, { "user", new Dictionary<string, object> { { "id", s.Key }, { "name", userName } } } });
			return list;
		}
	}
}
