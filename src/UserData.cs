/*
 * Component that stores loose string, number, GameObject and screen-state values on an object.
 */
using UnityEngine;

public class UserData : MonoBehaviour
{
	public string strValue;
	public string strValue2;

	public int intValue;

	public float floatValue;

	public GameObject userObject;

	public ScreenState screenState;
}
