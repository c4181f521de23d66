/*
 * Static helpers with no shared state. They cover depth-first child search by name,
 * streaming-asset paths per platform, vector rotation, percentage math, bulk enabling, activating
 * or destroying, rounding, transform setters and frustum visibility. Overloads funnel into one
 * core version: the Transform search into the GameObject search, and the per-axis setters into
 * SetPosition.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Utils : MonoBehaviour
{

    #region Serch For Childrens

    //Поиск потомка по имени.
    public static GameObject GetChildByName(UnityEngine.GameObject root, string name, bool isCheckInChildren = true, bool isFullCompliance = true)
    {
        // Checks each direct child in order, by substring when isFullCompliance is false and by
        // exact name otherwise. A non-matching child is searched recursively before its next
        // sibling, so the first depth-first match wins. A recursive miss resets finded to null and
        // the loop continues; the result is null when nothing matches.
        GameObject finded = null;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject child = root.transform.GetChild(i).gameObject;

            if (!isFullCompliance)
            {
                if (child.name.Contains(name))
                {
                    finded = child;
                    break;
                }
            } else if (child.name == name)
            {
                finded = child;
                break;
            }


            if (isCheckInChildren)
            {
                finded = GetChildByName(child, name, isCheckInChildren, isFullCompliance);
                if (finded != null)
                    break;
            }

        }
        return finded;

    }


    /// <summary>
    /// Returns the found object's transform, or null.
    /// </summary>
    public static Transform GetChildByName(UnityEngine.Transform root, string name, bool isCheckInChildren = true, bool isFullCompliance = true)
    {
        GameObject finded = GetChildByName(root.gameObject, name, isCheckInChildren, isFullCompliance);

        return finded != null ? finded.transform : null;

    }

    #endregion

    #region Platform Dependent Directys

    /// <summary>
    /// On Android the result is a jar URL into the package rather than a plain file path. Unlisted
    /// platforms fall back to the desktop layout.
    /// </summary>
    public static string GetStreamingAssets()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            {
                return Application.dataPath + "/StreamingAssets/";
            }
            case RuntimePlatform.IPhonePlayer:

            {
                return Application.dataPath + "/Raw/";

            }

            case RuntimePlatform.Android:
            {

                return "jar:file://" + Application.dataPath + "!/assets/";


            }
            default:
                return Application.dataPath + "/StreamingAssets/";
        }
    }

    #endregion

    #region Rotate Vectors

    /// <summary>
    /// Rotates in the XY plane by an angle in radians, keeping z; (1,0,0) at π/2 gives about
    /// (0,1,0). Logs cosine and sine on every call.
    /// </summary>
    public static Vector3 RotateVector(Vector3 vec, float angle)
    {

        Vector3 result = vec;
        Debug.Log(Mathf.Cos(angle) + " ___ " + Mathf.Sin(angle));

        result.x = vec.x*Mathf.Cos(angle) - vec.y*Mathf.Sin(angle);
        result.y = vec.x*Mathf.Sin(angle) + vec.y*Mathf.Cos(angle);

        return result;

    }

    /// <summary>
    /// Rotates in the XZ plane, keeping y, so (1,0,0) at π/2 gives about (0,0,1). Bezier passes the
    /// negative yaw in radians.
    /// </summary>
    public static Vector3 RotateVectorY(Vector3 vec, float angle)
    {

        Vector3 result = vec;


        result.x = vec.x * Mathf.Cos(angle) - vec.z * Mathf.Sin(angle);
        result.z = vec.x * Mathf.Sin(angle) + vec.z * Mathf.Cos(angle);

        return result;

    }

    #endregion

    #region Relationships

    /// <summary>
    /// Growth of max over min as a percent of min: 50 and 75 give 50. A min of zero yields infinity
    /// or NaN.
    /// </summary>
    public static float RelPrecent(float min, float max)
    {
        return ((max - min)/min)*100;
    }

    /// <summary>
    /// Reduces val by precent percent: 200 and 10 give 180.
    /// </summary>
    public static float ValuePrecent(float val, float precent)
    {
        return val - ((val/100)*precent);
    }

    #endregion

    #region Destroy

    /// <summary>
    /// Covers the object and its children. Inactive children are skipped, since no include-inactive
    /// flag is passed.
    /// </summary>
    public static void DestroyComponents(GameObject go, System.Type type)
    {
        Component[] comps = go.GetComponentsInChildren(type);

        for (int i = 0; i < comps.Length; i++)
        {
            UnityEngine.Object.Destroy(comps[i]);
        }


    }

    #endregion

    #region Enable

    /// <summary>
    /// A type not deriving from MonoBehaviour makes the cast throw.
    /// </summary>
    public static void SetStateComponents(GameObject go, System.Type type, bool state)
    {
        Component[] comps = go.GetComponentsInChildren(type);

        for (int i = 0; i < comps.Length; i++)
        {
            ((MonoBehaviour) comps[i]).enabled = state;
        }


    }

    public static void SetStateComponents(MonoBehaviour[] array, bool state)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].enabled = state;
        }


    }

    #endregion

    #region SetActive

    /// <summary>
    /// Toggles each behaviour's whole GameObject, not just the component.
    /// </summary>
    public static void SetActiveGameObjects(MonoBehaviour[] array, bool state)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].gameObject.SetActive(state);
        }


    }

    /// <summary>
    /// Sets only the direct children; the root and deeper descendants keep their own flags.
    /// </summary>
    public static void SetActiveChildren(GameObject root, bool state)
    {

        Transform trans = root.transform;

        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).gameObject.SetActive(state);
        }

    }

    /// <summary>
    /// Appends in sibling order without clearing the caller's list, so repeated calls accumulate
    /// entries.
    /// </summary>
    public static void FillChildren(GameObject root, List<GameObject> list)
    {

        Transform trans = root.transform;

        for (int i = 0; i < trans.childCount; i++)
        {
            Transform t = trans.GetChild(i);
            list.Add(t.gameObject);
        }

    }

    #endregion

    #region Round

    /// <summary>
    /// Halves go up: 2.5 gives 3, -2.5 gives -2.
    /// </summary>
    public static float RoundUp(float valueToRound)
    {
        return Mathf.Floor(valueToRound + 0.5f);
    }

    /// <summary>
    /// Only a fraction above 0.5 goes up, so 2.5 gives 2 and 2.6 gives 3.
    /// </summary>
    public static float RoundDown(float valueToRound)
    {
        float down = Mathf.Floor(valueToRound);

        if (valueToRound - down > 0.5f)
            return down + 1;
        else
            return down;
    }

    #endregion

    #region TransformSetParams

    public static void SetPosition(GameObject go, float x, float y, float z)
    {
        SetPosition(go, x, y, z, Space.Self);
    }

    public static void SetPosition(GameObject go, float x, float y, float z, Space relativeTo)
    {
        SetPosition(go.transform, x, y, z, relativeTo);
    }

    /// <summary>
    /// Writes all three coordinates in local space for Space.Self and in world space otherwise.
    /// </summary>
    public static void SetPosition(Transform _transform, float x, float y, float z, Space relativeTo)
    {
        Vector3 pos = Vector3.zero;
        if (relativeTo == Space.Self)
        {
            pos = _transform.localPosition;
            pos.x = x;
            pos.y = y;
            pos.z = z;
            _transform.localPosition = pos;
        }
        else
        {
            pos = _transform.position;
            pos.x = x;
            pos.y = y;
            pos.z = z;
            _transform.position = pos;
        }
    }

    public static void SetPosition(Transform _transform, Vector3 position, UnityEngine.Space relativeTo = Space.Self)
    {
        SetPosition(_transform, position.x, position.y, position.z, relativeTo);
    }

    /// <summary>
    /// Assigns Euler angles through a quaternion, so reading them back may give different but
    /// equivalent numbers.
    /// </summary>
    public static void SetRotation(Transform _transform, float x, float y, float z, Space relativeTo)
    {
        Quaternion q = Quaternion.identity;
        if (relativeTo == Space.Self)
        {
            q = _transform.localRotation;
            Vector3 euler = q.eulerAngles;
            euler.x = x;
            euler.y = y;
            euler.z = z;
            q.eulerAngles = euler;
            _transform.localRotation = q;
        }
        else
        {
            q = _transform.rotation;
            Vector3 euler = q.eulerAngles;
            euler.x = x;
            euler.y = y;
            euler.z = z;
            q.eulerAngles = euler;
            _transform.rotation = q;
        }
    }

    public static void SetRotation(Transform _transform, Vector3 euler, Space relativeTo = Space.Self)
    {
        SetRotation(_transform, euler.x, euler.y, euler.z, relativeTo);
    }

    /// <summary>
    /// Reads the position in the same space it writes, so the other two axes are kept. SetY and
    /// SetZ work the same way.
    /// </summary>
    public static void SetX(Transform _transform, float x, Space relativeTo)
    {
        Vector3 pos = Vector3.zero;
        if (relativeTo == Space.World)
        {
            pos = _transform.position;
        }
        else
        {
            pos = _transform.localPosition;
        }
        SetPosition(_transform, x, pos.y, pos.z, relativeTo);
    }

    public static void SetY(Transform _transform, float y, Space relativeTo)
    {
        Vector3 pos = Vector3.zero;
        if (relativeTo == Space.World)
        {
            pos = _transform.position;
        }
        else
        {
            pos = _transform.localPosition;
        }
        SetPosition(_transform, pos.x, y, pos.z, relativeTo);
    }

    public static void SetZ(Transform _transform, float z, Space relativeTo)
    {
        Vector3 pos = Vector3.zero;
        if (relativeTo == Space.World)
        {
            pos = _transform.position;
        }
        else
        {
            pos = _transform.localPosition;
        }
        SetPosition(_transform, pos.x, pos.y, z, relativeTo);
    }

    #endregion

    #region distantion

    /// <summary>
    /// Absolute difference: 3 and 7 give 4.
    /// </summary>
    public static float Distantion(float a, float b)
    {
        return Mathf.Abs(a - b);
    }


    #endregion

    #region  Collider Check

    /// <summary>
    /// Tests the collider's world axis-aligned bounds against the frustum planes. Bounds can
    /// overlap while the shape stays outside, and occlusion is ignored.
    /// </summary>
    public static bool IsVisible(Camera camera, Collider _collider)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);


        return GeometryUtility.TestPlanesAABB(planes, _collider.bounds);


    }

    /// <summary>
    /// Same test using the renderer's bounds.
    /// </summary>
    public static bool IsVisible(Camera camera, Renderer _renderer)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);


        return GeometryUtility.TestPlanesAABB(planes, _renderer.bounds);


    }

    #endregion
}
