// Stand-in for NGUI's NGUITools helpers the game calls (RandomRange with both ends included,
// AddChild, SetActive, PlaySound at the UI sound volume) and for NGUI's Localization (key = value
// lines of the "Localization" text file in Resources; a missing key gives the key back).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static int RandomRange(int min, int max) => min >= max ? min : Random.Range(min, max + 1);

	// A copy of the prefab under parent, with its local pose reset and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Plays the clip once on the main camera (the listener), unless the UI sound is off.
	public static AudioSource PlaySound(AudioClip clip)
	{
		Camera cam = Camera.main;
		if (clip == null || soundVolume <= 0.01f || cam == null) return null;
		AudioSource src = cam.GetComponent<AudioSource>();
		if (src == null) src = cam.gameObject.AddComponent<AudioSource>();
		src.PlayOneShot(clip, soundVolume);
		return src;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

public static class Localization
{
	static Dictionary<string, string> table;
	internal static void Reset() { table = null; }

	public static string Localize(string key)
	{
		if (table == null) Load();
		return key != null && table != null && table.TryGetValue(key, out string v) ? v : key;
	}

	static void Load()
	{
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		table = new Dictionary<string, string>();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//")) continue;
			table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}
