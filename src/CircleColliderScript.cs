using UnityEngine;

public class CircleColliderScript : MonoBehaviour {

	/// <summary>
	/// Whatever enters one of the player's circles loses the run.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		GameManagerPooling.playerLost ();
	}
}
