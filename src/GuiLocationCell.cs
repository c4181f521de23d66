/*
 * Toggles a location entry between picked and not: Select shows the check mark and hides the
 * button, and Unselect does the reverse.
 */
using UnityEngine;

public class GuiLocationCell : MonoBehaviour 
{
    public UIImageButton button;
    public UISprite checkSprite;

    void Start () 
    {
	
	}

    public void Select()
    {
        checkSprite.gameObject.SetActive(true);
        button.gameObject.SetActive(false);
    }

    public void Unselect()
    {
        checkSprite.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
    }
}
