/*
 * Turns the player's 2D rigidbody by setting its angular velocity from keys, touches and static
 * forced-rotation flags, both every frame and every physics step; when no input holds, spin is set
 * to zero.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public KeyCode leftKey = new KeyCode();
	public KeyCode rightKey = new KeyCode();
	
	public float angualVelocity = 0;

	public static bool forceLeftRotation = false;
	public static bool forceRightRotation = false;
	public static bool freezeUserMovement = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		ManageControls ();
	}

	void FixedUpdate () {
		ManageControls ();
	}
	
	private void ManageControls () {
		bool playerAtMaxAngularVelocity = false;
		playerAtMaxAngularVelocity = ManageKeyboardControls ();
		// The non-short-circuit | makes every handler run, so a later one overwrites the velocity
		// set by an earlier one.
		playerAtMaxAngularVelocity = playerAtMaxAngularVelocity | ManageTouchControls ();
		playerAtMaxAngularVelocity = playerAtMaxAngularVelocity | ManageJoystickControls ();
		// Freezing cancels user input but not forced rotation; the losing animation below cancels
		// both.
		playerAtMaxAngularVelocity = (playerAtMaxAngularVelocity && !freezeUserMovement) | ManageForcedRotation ();
		if (GameManagerPooling.playLosingAnimation) {
			playerAtMaxAngularVelocity = false;		
		}
		if (!playerAtMaxAngularVelocity) {
			rigidbody2D.angularVelocity = 0;
		}
	}

	private bool ManageKeyboardControls () {
		if (Input.GetKey(leftKey)){
			rigidbody2D.angularVelocity = angualVelocity;
			return true;
		} else if (Input.GetKey(rightKey)){
			rigidbody2D.angularVelocity = -angualVelocity;
			return true;
		}
		return false;
	}

	private bool ManageTouchControls () {
		bool playerAtMaxAngularVelocity = false;
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began
				|| Input.GetTouch (i).phase == TouchPhase.Moved
				|| Input.GetTouch (i).phase == TouchPhase.Stationary) {
				// Touches on the left half turn the player positive, on the right half negative;
				// with several touches the last one in the list wins.
				if (Input.GetTouch(i).position.x < Screen.width/2f) {
					rigidbody2D.angularVelocity = angualVelocity;
				} else {
					rigidbody2D.angularVelocity = -angualVelocity;
				}
				playerAtMaxAngularVelocity = true;
			}
		}
		return playerAtMaxAngularVelocity;
	}

	private bool ManageJoystickControls () {

		return false;
	}

	/// <summary>
	/// Right takes precedence when both flags are set.
	/// </summary>
	private bool ManageForcedRotation () {
		if (forceRightRotation) {
			rigidbody2D.angularVelocity = -angualVelocity;
			return true;		
		} else if (forceLeftRotation) {
			rigidbody2D.angularVelocity = angualVelocity;
			return true;		
		}
		return false;
	}
	
}
