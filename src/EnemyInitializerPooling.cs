using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool of enemies of a level: made inactive once, sent out by initalizeEnemy and put back by
/// recycle.
/// </summary>
public class EnemyInitializerPooling {

	public static List<GameObject> allEnemies = new List<GameObject>();
	public static Dictionary<GameObject, EnemyScript> fromEnemyToScript = new Dictionary<GameObject, EnemyScript>();

	// Makes size inactive enemies from the "Enemy" prefab, each showing the enemy type chosen in the settings
	public static void initializePool (int size) {

		allEnemies = new List<GameObject>();
		fromEnemyToScript = new Dictionary<GameObject, EnemyScript>();
		Sprite sprite = Resources.Load<Sprite>("Enemy" + PlayerPrefs.GetInt(SettingsManager.enemyTypePref));

		for (int i = 0; i < size; i++) {
			GameObject enemyGameObject = (GameObject)Object.Instantiate(Resources.Load("Enemy"));
			enemyGameObject.transform.FindChild("Sprite").gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
			enemyGameObject.SetActive(false);
			allEnemies.Add(enemyGameObject);
			fromEnemyToScript.Add(enemyGameObject, enemyGameObject.GetComponent<EnemyScript>());
		}
	}

	// Sends the enemy and its clones along its direction, so that the first reaches its target
	// TimeTargetIsReached seconds from now and each clone follows cloneSeparation behind the one before
	public static void initalizeEnemy (Enemy enemy) {

		float length = Mathf.Sqrt(enemy.XDirection*enemy.XDirection + enemy.YDirection*enemy.YDirection);
		float xDirection = enemy.XDirection/length;
		float yDirection = enemy.YDirection/length;

		for (int i = 0; i <= enemy.NumClones; i++) {
			GameObject enemyGameObject = allEnemies.Find(e => !e.activeSelf);
			float distance = enemy.Velocity*enemy.TimeTargetIsReached + i*enemy.CloneSeparation;

			enemyGameObject.transform.localPosition = new Vector3(enemy.XTargetLocation - xDirection*distance, enemy.YTargetLocation - yDirection*distance, 0);
			enemyGameObject.transform.localScale = new Vector3(enemy.XScale, enemy.YScale, 1);
			enemyGameObject.rigidbody2D.angularVelocity = enemy.AngularVelocity;

			EnemyScript enemyScript = fromEnemyToScript[enemyGameObject];
			enemyScript.velocity = new Vector2(xDirection*enemy.Velocity, yDirection*enemy.Velocity);
			enemyScript.typeOfMovement = 1;
			enemyGameObject.SetActive(true);
		}
	}

	// Puts an enemy back in the pool
	public static void recycle (GameObject enemyGameObject) {
		enemyGameObject.SetActive(false);
	}
}
