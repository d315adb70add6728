/*
 * Does nothing, since Start and Update are empty.
 */
using UnityEngine;

public class LoadingSceneScript : MonoBehaviour {

	void Start () {

	}
	
	void Update () {
	
	}
}
