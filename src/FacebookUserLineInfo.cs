using UnityEngine;

public class FacebookUserLineInfo : MonoBehaviour
{
	public UILabel Name;
	public UILabel Place;
	public UILabel Score;
	public UITexture Avatar;
	public FacebookController.FacebookUser User;

	/// <summary>
	/// _place is shown as given. The avatar appears when its texture arrives, at once if already
	/// cached.
	/// </summary>
	public void Set(int _place, FacebookController.FacebookUser _user)
	{
		User = _user;
		Name.text = Transliter.GetTranslit(_user.Name);
		Place.text = _place.ToString();
		Score.text = _user.Score.ToString();
		User.GetTexture(OnSetTexture);
	}

	public void OnSetTexture(Texture2D _tex)
	{
		Avatar.mainTexture = _tex;
	}
}
