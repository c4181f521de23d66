/*
 * Keeps the Facebook login state, the player's ID and score, and a friends leaderboard. Login runs
 * as a chain of library events: StartLogin schedules ManualLogin, the session-opened event asks
 * for publish permission, and a successful reauthorization requests the user's id. That reply sets
 * IsLogin, notifies listeners and fetches scores. OnCompleteScores rebuilds Friends, reconciles
 * the player's own remote score with the local best, and sorts by score. Avatars are fetched on
 * demand and cached on each FacebookUser.
 */
using System.Collections.Generic;
using Prime31;

public class FacebookController : MonoBehaviourSingleton<FacebookController>
{
	[System.Serializable]
	public class FacebookUser
	{
		public string Name;
		public string Id;
		public int Score;
		public UnityEngine.Texture2D Avatar;

		/// <summary>
		/// Calls back at once with the cached avatar, or fetches it by Id, stores it in Avatar and
		/// then calls back; a null callback is skipped.
		/// </summary>
		public void GetTexture(System.Action<UnityEngine.Texture2D> _onComplete)
		{
			if (Avatar != null)
			{
				if (_onComplete != null)
				{
					_onComplete(Avatar);
				}
			}
			else
			{
				Facebook.instance.fetchProfileImageForUserId(Id, delegate(UnityEngine.Texture2D _texture)
				{
				    Avatar = _texture;
				    if (_onComplete != null)
				    {
				        _onComplete(Avatar);
				    }
				});
			}
		}
	}

	/// <summary>
	/// Both start as empty delegates so they can be invoked without a null check; GetScores later
	/// overwrites OnCompleteGetScores, possibly with null.
	/// </summary>
	public System.Action OnLoginSuccessful = () => {};
	public System.Action OnCompleteGetScores = () => {};
	private bool _isLogin;
	public bool IsLogin
	{
		get { return _isLogin; }
	}

	public string ID;
	public int Score;
	public List<FacebookUser> Friends;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		FacebookManager.preLoginSucceededEvent += PreLoginSuccess;
		FacebookManager.sessionOpenedEvent += OnLogin;
		FacebookManager.reauthorizationSucceededEvent += OnReauthorization;
		FacebookManager.reauthorizationFailedEvent += OnError;
		FacebookManager.loginFailedEvent += OnError;
		FacebookManager.graphRequestFailedEvent += OnError;

		// A failed login reaches both OnError and OnLoginClose, since two handlers are attached to
		// the same event.
		FacebookManager.loginFailedEvent += OnLoginClose;
	}

	public void OnError(P31Error _error)
	{
		UnityEngine.Debug.Log("Error: " + _error);
	}

	public void OnLoginClose(P31Error _error)
	{
		UnityEngine.Debug.Log("Login close");
	}

	public void PreLoginSuccess()
	{
		UnityEngine.Debug.Log("Prelogin");
	}

	/// <summary>
	/// Acts as a toggle: when logged in it logs out and refreshes the settings window, otherwise it
	/// starts the login half a second later through Invoke.
	/// </summary>
	public void StartLogin()
	{
		UnityEngine.Debug.Log("Start login. Is login = " + _isLogin);
		FacebookCombo.init();
		if (_isLogin)
		{
			FacebookCombo.logout();
			_isLogin = false;
			SettingsWindow.Instance.OnEnable();
		}
		else
		{
			Invoke("ManualLogin", 0.5f);
		}
	}

	public void Logout()
	{
		if (_isLogin)
		{
			FacebookCombo.logout();
			_isLogin = false;
		}
	}

	public void ManualLogin()
	{
		UnityEngine.Debug.Log("Manual Session not valid");
		FacebookCombo.loginWithReadPermissions(new string[] { "user_about_me", "user_status", "user_games_activity" });
	}

	public void OnLogin()
	{
		UnityEngine.Debug.Log("Login Success");
		// Publish permission is requested only after the read-permission session opens; success
		// continues in OnReauthorization.
		FacebookCombo.reauthorizeWithPublishPermissions(new[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone);
	}

	public void OnReauthorization()
	{
		UnityEngine.Debug.Log("Reauthorize Successful");

		Facebook.instance.graphRequest("me", HTTPVerb.GET, new Dictionary<string, object>() {{"fields", "id,username"}}, OnCompleteGraphRequest);
	}

	public void OnCompleteGraphRequest(string _error, object result)
	{
		UnityEngine.Debug.Log("Graph Request Complete");

		Prime31.Utils.logObject(result + " ___ " + _error);
		Dictionary<string, object> info = (Dictionary<string, object>)result;

		// IsLogin becomes true only when the reply has an id and no error key; otherwise nothing
		// changes.
		if (!info.ContainsKey("error"))
		{
			if (info.ContainsKey("id"))
			{
				UnityEngine.Debug.Log("ID " + info["id"]);
				ID = info["id"].ToString();

				_isLogin = true;
				if (OnLoginSuccessful != null)
				{
					OnLoginSuccessful();
				}
			    if (SettingsWindow.Instance != null)
			    {
				    SettingsWindow.Instance.OnEnable();
			    }
                // Passing null clears OnCompleteGetScores, so no callback runs after this
                // automatic fetch.
                GetScores(null);
			}
		}
	}

	/// <summary>
	/// Posts only a score above the last known Facebook score; a lower or equal score reports
	/// success without a request. If Facebook.instance is null, nothing is posted and the callback
	/// is not called.
	/// </summary>
	public void SetScore(int _score, System.Action<bool> _onComplete)
	{
		if (_score > Score)
		{
		    if (Facebook.instance != null)
		    {
			    Facebook.instance.postScore(_score, _onComplete);
			}
		}
		else
		{
			_onComplete(true);
		}
	}

	public void OnCompletePostScore(bool _success)
	{
		UnityEngine.Debug.Log("Set scores is: " + _success);
	}

	public void GetScores(System.Action _onComplete)
	{
		if (!IsLogin)
			return;

		OnCompleteGetScores = _onComplete;
		Facebook.instance.graphRequest("YOUR_FACEBOOK_APP_ID/scores", HTTPVerb.GET, OnCompleteScores);
	}

	public void OnCompleteScores(string _error, object result)
	{
		// Friends is replaced before the error check, so a reply with an error leaves an empty
		// list.
		Friends = new List<FacebookUser>();
		UnityEngine.Debug.Log("Score Request Complete");

		Prime31.Utils.logObject(result + " ___ " + _error);
		Dictionary<string, object> info = (Dictionary<string, object>)result;

		if (!info.ContainsKey("error"))
		{
			var list = (List<object>)info["data"];
			foreach (var item in list)
			{
				Dictionary<string, object> dic = (Dictionary<string, object>)item;
				var u = (Dictionary<string, object>)dic["user"];
				var fb = new FacebookUser();
				fb.Id = u["id"].ToString();
				fb.Name = u["name"].ToString();
				fb.Score = System.Convert.ToInt32(dic["score"].ToString());
				Friends.Add(fb);
				// For the player's own entry, a smaller remote score is replaced by posting the
				// local best; otherwise the remote score becomes the current score and is checked
				// as a best. Example: remote 500 and local best 800 posts 800.
				if (fb.Id == ID)
				{
					Score = fb.Score;
				    if (MainPlayerParameters.Instance != null)
				    {
					    if (Score < MainPlayerParameters.Instance.BestScore)
					    {
						    SetScore(MainPlayerParameters.Instance.BestScore, null);
					    }
					    else
					    {
						    MainPlayerParameters.Instance.CurrentScore = Score;
						    MainPlayerParameters.Instance.CheckBestScore();
					    }
				    }
				}
			}

			// The comparer sorts by score from highest to lowest; a list with fewer than two
			// entries is left as it is.
			if (Friends.Count >= 2)
			{
				Friends.Sort((a, b) =>
				{
				    if (a.Score > b.Score)
				    {
				        return -1;
				    }
				    if (a.Score < b.Score)
				    {
				        return 1;
				    }
				    return 0;
				});
			}

			UnityEngine.Debug.Log("1");
			if (OnCompleteGetScores != null)
			{
				UnityEngine.Debug.Log("2");
				OnCompleteGetScores();
			}
		}
	}

}
