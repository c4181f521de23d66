// Stand-in for Prime31's Facebook plug-in (namespace Prime31): FacebookCombo's login chain raising
// FacebookManager's events, Facebook.instance's graph requests ("me" and "<app>/scores", answered
// from the board file) and blank avatars. The board is facebook-scores.txt in the persistent data
// folder, one line a user: id, name, score, tab-separated; postScore writes the player's line there.
// Everything answers at once; the user is FacebookCombo.UserId / UserName.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET }
	public enum FacebookSessionDefaultAudience { Everyone }

	public class P31Error
	{
		public string message;
		public P31Error(string message) { this.message = message; }
		public override string ToString() => message;
	}

	public static class Utils
	{
		public static void logObject(this object o) { Debug.Log(Describe(o)); }

		static string Describe(object o)
		{
			if (o is string s) return s;
			if (o is System.Collections.IDictionary d)
			{
				var parts = new List<string>();
				foreach (System.Collections.DictionaryEntry e in d) parts.Add(e.Key + ": " + Describe(e.Value));
				return "{" + string.Join(", ", parts) + "}";
			}
			if (o is System.Collections.IEnumerable l)
			{
				var parts = new List<string>();
				foreach (object e in l) parts.Add(Describe(e));
				return "[" + string.Join(", ", parts) + "]";
			}
			return o == null ? "null" : o.ToString();
		}
	}

	public static class FacebookManager
	{
		public static event Action preLoginSucceededEvent, sessionOpenedEvent, reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent, loginFailedEvent, graphRequestFailedEvent;

		internal static void Reset()
		{
			preLoginSucceededEvent = sessionOpenedEvent = reauthorizationSucceededEvent = null;
			reauthorizationFailedEvent = loginFailedEvent = graphRequestFailedEvent = null;
			FacebookCombo.open = FacebookCombo.publish = false;
		}
		internal static void PreLogin() => PluginEvents.Raise(preLoginSucceededEvent);
		internal static void Opened() => PluginEvents.Raise(sessionOpenedEvent);
		internal static void Reauthorized() => PluginEvents.Raise(reauthorizationSucceededEvent);
		internal static void ReauthorizationFailed(string m) => PluginEvents.Raise(reauthorizationFailedEvent, new P31Error(m));
		internal static void GraphFailed(string m) => PluginEvents.Raise(graphRequestFailedEvent, new P31Error(m));
	}

	public static class FacebookCombo
	{
		public static string UserId = "100001", UserName = "Player";
		internal static bool open, publish;

		public static void init() { Debug.Log("Facebook: init"); }

		public static void loginWithReadPermissions(string[] permissions)
		{
			Debug.Log("Facebook: login as " + UserName);
			open = true;
			FacebookManager.PreLogin();
			FacebookManager.Opened();
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
		{
			if (!open) { FacebookManager.ReauthorizationFailed("no open session"); return; }
			publish = true;
			FacebookManager.Reauthorized();
		}

		public static void logout() { Debug.Log("Facebook: logout"); open = publish = false; }
	}

	public class Facebook
	{
		public static Facebook instance = new Facebook();
		static string BoardPath => Path.Combine(Application.persistentDataPath, "facebook-scores.txt");

		// id -> (name, score); no file is an empty board.
		static Dictionary<string, KeyValuePair<string, int>> ReadBoard()
		{
			var board = new Dictionary<string, KeyValuePair<string, int>>();
			if (!File.Exists(BoardPath)) return board;
			foreach (var line in File.ReadAllLines(BoardPath))
			{
				var f = line.Split('\t');
				if (f.Length == 3 && int.TryParse(f[2], out int score)) board[f[0]] = new KeyValuePair<string, int>(f[1], score);
			}
			return board;
		}

		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completion) => graphRequest(path, verb, null, completion);

		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completion)
		{
			var result = new Dictionary<string, object>();
			string error = null;
			if (!FacebookCombo.open) error = "no open session";
			else if (path == "me")
			{
				result["id"] = FacebookCombo.UserId;
				result["name"] = result["username"] = FacebookCombo.UserName;
			}
			else if (path.EndsWith("/scores"))
			{
				var data = new List<object>();
				foreach (var s in ReadBoard())
					data.Add(new Dictionary<string, object> {
						{ "user", new Dictionary<string, object> { { "id", s.Key }, { "name", s.Value.Key } } },
						{ "score", s.Value.Value } });
				result["data"] = data;
			}
			else error = "unknown path " + path;
			if (error != null) { result["error"] = error; FacebookManager.GraphFailed(error); }
			if (completion != null) completion(error, result);
		}

		public void postScore(int score, Action<bool> completion)
		{
			bool ok = FacebookCombo.open && FacebookCombo.publish;
			if (ok)
			{
				var board = ReadBoard();
				board[FacebookCombo.UserId] = new KeyValuePair<string, int>(FacebookCombo.UserName, score);
				var lines = new List<string>();
				foreach (var u in board) lines.Add(u.Key + "\t" + u.Value.Key + "\t" + u.Value.Value);
				File.WriteAllLines(BoardPath, lines);
			}
			Debug.Log("Facebook: post score " + score + (ok ? "" : " refused"));
			if (completion != null) completion(ok);
		}

		public void fetchProfileImageForUserId(string userId, Action<Texture2D> completion)
		{
			if (completion != null) completion(new Texture2D(50, 50));
		}
	}
}
