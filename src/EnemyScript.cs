using UnityEngine;

/// <summary>
/// Keeps a pooled enemy moving the way it was sent.
/// </summary>
public class EnemyScript : MonoBehaviour {

	/// <summary>
	/// 1 flies straight on at velocity; 0 stands still.
	/// </summary>
	public int typeOfMovement = 0;
	public Vector2 velocity;

	void FixedUpdate () {
		if (typeOfMovement == 1) {
			rigidbody2D.velocity = velocity;
		}
	}
}
