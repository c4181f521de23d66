/*
 * Facebook friends leaderboard. OnEnable destroys old rows and, when logged in, hides the login
 * button and requests scores with OnComplete as callback. OnComplete builds up to 20 ranked rows
 * from FacebookController.Friends.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopWindow : IWindow 
{


	public GameObject LinePrefab;
	public GameObject UsersPanel;
	public GameObject FacebookButton;

	public List<FacebookUserLineInfo> Users;
	
	public override void OnEnable ()
	{
		base.OnEnable ();

		if(Users != null) {
			foreach(FacebookUserLineInfo fbuli in Users) {
				Destroy(fbuli.gameObject);
			}
		}
		Users = new List<FacebookUserLineInfo>();

		if(FacebookController.Instance.IsLogin) {
			FacebookButton.SetActiveRecursively(false);
			FacebookController.Instance.GetScores(OnComplete);
		} else {
			FacebookButton.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// When already logged in, the rows are built directly from the current Friends list.
	/// </summary>
	public void Login() {
		if(FacebookController.Instance.IsLogin) {
			OnComplete();
		} else {
			FacebookController.Instance.StartLogin();
		}
	}

	public void OnComplete() {
		Debug.Log("3");
		FacebookButton.SetActive(false);
		Debug.Log("3");
		// Caps the list at 20 rows; rows sit 80 units apart from y = 220, so the 20th is at -1300.
		int count = Mathf.Clamp(FacebookController.Instance.Friends.Count, 0, 20);

		Debug.Log("count: " + count);

		for(int i = 0; i < count; i++) {
			Debug.Log("Create: " + FacebookController.Instance.Friends[i].Name);
			FacebookUserLineInfo fbuli = NGUITools.AddChild(UsersPanel, LinePrefab).GetComponent<FacebookUserLineInfo>();
			fbuli.transform.localPosition = new Vector3(0, 220 - 80 * (i), 1);

			fbuli.Set(i + 1, FacebookController.Instance.Friends[i]);
			Users.Add(fbuli);
		}
	}

	public override void Escape ()
	{
		base.Escape ();
		MonoBehaviourSingleton<WindowsController>.Instance.State = ScreenState.MAIN_MENU;
	}

}
