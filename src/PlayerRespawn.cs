/*
 * Tracks the furthest checkpoint reached and returns a dead player there. RespawnPlayer moves the
 * player only when health is zero or less and sets a flag. On the next Update that flag restores
 * full health and clears the death state.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour
{
    public Transform respawnPoint;
    public PlayerHealth playerHealth;
    public float respawnTimer = 1f;
    /// <summary>
    /// Starting at -1 lets the first checkpoint with an order of 0 or more be accepted.
    /// </summary>
    private int numOfSequence = -1;
    private bool hasRespawned;

    private void Update()
    {
        
        if(hasRespawned)
        {
            playerHealth.currentHealth = playerHealth.maxPlayerHealth;
            playerHealth.hasCompletelyDied = false;
            // Resets to 1 regardless of the inspector value.
            respawnTimer = 1f;
            hasRespawned = false;
           
        }
           
    }
  
    public void UpdateRespawnPos(SpawnPointTrigger pos)
    {
        // A checkpoint replaces the current one only if its order is strictly higher, so going
        // back to an earlier point changes nothing.
        if (pos.orderInSequence > numOfSequence) //Will determine what spawnpoint the player's spawning at
        {
            respawnPoint = pos.transform;
            numOfSequence = pos.orderInSequence;
        }
    }

    public void RespawnPlayer(Transform player)
    {
        
        if (playerHealth.currentHealth <= 0)
        {
            Debug.Log("This is happening");
            player.position = respawnPoint.transform.position;

            hasRespawned = true;
        }
        
        
    }


}
