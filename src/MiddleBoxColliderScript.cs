using UnityEngine;

public class MiddleBoxColliderScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Every 2D trigger entering this collider is passed on, with no filter on its tag or layer.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		GameManagerPooling.enemyKilled (other);
	}
}
