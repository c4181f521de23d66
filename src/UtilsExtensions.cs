using UnityEngine;

/// <summary>
/// Extension forms of Utils' static helpers (Utils is a MonoBehaviour and cannot hold extensions).
/// </summary>
public static class UtilsExtensions
{
	public static GameObject GetChildByName(this GameObject root, string name, bool isCheckInChildren = true, bool isFullCompliance = true)
	{
		return Utils.GetChildByName(root, name, isCheckInChildren, isFullCompliance);
	}

	public static void SetX(this Transform _transform, float x, Space relativeTo)
	{
		Utils.SetX(_transform, x, relativeTo);
	}

	public static void SetY(this Transform _transform, float y, Space relativeTo)
	{
		Utils.SetY(_transform, y, relativeTo);
	}

	public static void SetZ(this Transform _transform, float z, Space relativeTo)
	{
		Utils.SetZ(_transform, z, relativeTo);
	}
}
