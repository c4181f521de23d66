/*
 * Shows another player from tournament messages. Each message carries a serialized position that
 * becomes the target, the first message creates the player object, and Update eases the object
 * toward the target.
 */
using UnityEngine;

public class NextPeerPlayersController : MonoBehaviourSingleton<NextPeerPlayersController>
{
    public GameObject Player;
    public GameObject PlayerPrefab;
	
	public Vector3 Correction;

    public void Restore()
    {
        Destroy(Player);
    }

    public void ReceiveMessage(NPTournamentCustomMessageContainer _message)
    {
        UnitySerializer deserializer = new UnitySerializer(_message.Message);
        Correction = deserializer.DeserializeVector3();
        if (Player == null)
        {
            Debug.Log("No player. Creating");
            GameObject go = (GameObject)Instantiate(PlayerPrefab);
            go.name = "Player" + _message.PlayerName;
            go.transform.parent = CachedTransform;
            go.SetActive(true);
            Player = go;
        }
    }

	public void Update()
	{
		if (Player == null)
			return;
		// Each frame covers deltaTime × 2 of the remaining gap; at 60 fps that is about 3% per
		// frame.
		Player.transform.position = Vector3.Lerp(Player.transform.position, Correction, Time.deltaTime * 2);
	}
}
