using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns its enemies once, at offsets from itself, then removes itself.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public List<GameObject> enemyPrefabs; // A list to hold multiple enemy prefabs.
	/// <summary>
	/// Indexed with enemyPrefabs, so it needs at least as many entries as there are prefabs.
	/// </summary>
	public Vector2[] enemyRelativeSpawnPoints; // Relative positions where the enemies will be spawned.
	public bool isTriggerBySwitch; // Flag to determine if spawning is triggered by a switch.
	public bool isTriggerByBox; // Flag to determine if spawning is triggered by a box.
	public GameObject triggerBox; // The box object that triggers spawning when interacted with.

	// Method to get a specific enemy prefab by its index.
	public GameObject GetEnemyPrefab(int index)
	{
		return enemyPrefabs[index];
	}

	// Method to get the total count of enemy prefabs.
	public int GetEnemyCount()
	{
		return enemyPrefabs.Count;
	}

	// Method to spawn enemies when triggered.
	public void TriggerSpawn()
	{
		// Loop through all enemy prefabs and spawn them at the predefined positions.
		for (int i = 0; i < enemyPrefabs.Count; i++)
		{
			// Each prefab needs a child named "SpwanParticleEffect" with a ParticleSystem, spelled
			// as here.
			var curParticle = Instantiate(enemyPrefabs[i], new Vector3(enemyRelativeSpawnPoints[i].x, enemyRelativeSpawnPoints[i].y, 0) + transform.position, Quaternion.identity).transform.Find("SpwanParticleEffect").GetComponent<ParticleSystem>();
			curParticle.Play();
		}
		// Destroy the spawner object after spawning enemies.
		Destroy(gameObject);
	}

	// Method triggered when an object enters the spawn trigger area (typically the player).
	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Check if the object entering isn't by switch or box and if it has the "Player" tag to trigger spawn.
		if (!isTriggerByBox && !isTriggerBySwitch && collision.gameObject.CompareTag("Player"))
		{
			// Entry by the player spawns only when neither switch nor box is the trigger; switch
			// spawners rely on TriggerSpawn being called.
			TriggerSpawn();
		}
		else
			// Additional check for spawning by box.
			if (isTriggerByBox && triggerBox && collision.gameObject == triggerBox)
		{
			// Box spawners fire only for the exact assigned triggerBox object.
			TriggerSpawn();
		}
	}

}
