/*
 * Holds one enemy entry from a level, which EnemyInitializerPooling.initalizeEnemy reads to place
 * and launch pooled enemies. The direction need not be a unit vector, because initalizeEnemy
 * normalises it. The enemy starts at a distance of Velocity times TimeTargetIsReached back from
 * the target. For example, velocity 2, time 3, target (0,0) and direction (1,0) give a start of
 * (-6,0); with CloneSeparation 1.5, clone 1 starts at (-7.5,0).
 */
using System.Collections.Generic;

/// <summary>
/// One entry of a level file: where an enemy flies, how fast, and when it reaches its target.
/// </summary>
public class Enemy {
	string id;
	string name;
	float velocity;
	float xDirection;
	float yDirection;
	float xTargetLocation;
	float yTargetLocation;
	float xScale;
	float yScale;
	/// <summary>
	/// Held as a float: initalizeEnemy loops while i &lt;= NumClones, so 2 gives three enemies in
	/// all.
	/// </summary>
	float numClones;
	float timeTargetIsReached;
	float cloneSeparation;
	float angularVelocity;
	/// <summary>
	/// Stored with id and name, none of which has a getter in this class.
	/// </summary>
	Dictionary<string, float> tweakParams;

	public Enemy (string id, string name, float velocity, float xDirection, float yDirection, float xTargetLocation, float yTargetLocation, float xScale, float yScale, float numClones, float timeTargetIsReached, float cloneSeparation, float angularVelocity, Dictionary<string, float> tweakParams) {
		this.id = id;
		this.name = name;
		this.velocity = velocity;
		this.xDirection = xDirection;
		this.yDirection = yDirection;
		this.xTargetLocation = xTargetLocation;
		this.yTargetLocation = yTargetLocation;
		this.xScale = xScale;
		this.yScale = yScale;
		this.numClones = numClones;
		this.timeTargetIsReached = timeTargetIsReached;
		this.cloneSeparation = cloneSeparation;
		this.angularVelocity = angularVelocity;
		this.tweakParams = tweakParams;
	}

	public float Velocity {
		get { return velocity; }
	}

	public float XDirection {
		get { return xDirection; }
	}

	public float YDirection {
		get { return yDirection; }
	}

	public float XTargetLocation {
		get { return xTargetLocation; }
	}

	public float YTargetLocation {
		get { return yTargetLocation; }
	}

	public float XScale {
		get { return xScale; }
	}

	public float YScale {
		get { return yScale; }
	}

	public float NumClones {
		get { return numClones; }
	}

	/// <summary>
	/// Absolute seconds into the level once loaded; seconds from now once spawned.
	/// </summary>
	public float TimeTargetIsReached {
		get { return timeTargetIsReached; }
		// This is the only setter, so a spawner can turn the level's absolute time into a time
		// from now before calling initalizeEnemy.
		set { timeTargetIsReached = value; }
	}

	public float CloneSeparation {
		get { return cloneSeparation; }
	}

	public float AngularVelocity {
		get { return angularVelocity; }
	}
}
