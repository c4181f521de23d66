using UnityEngine;

/// <summary>
/// for static links
/// </summary>
public class PlayerData : MonoBehaviourSingleton<PlayerData> {



}
