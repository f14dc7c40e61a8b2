/*
 * Checkpoint: the first time the player enters it, it reports itself to the PlayerRespawn found on
 * the RespawnPlayer object in Start. It then swaps its sprite and plays its sound.
 */
using UnityEngine;

public class SpawnPointTrigger : MonoBehaviour
{
    public Sprite spawnPointSprite;
    public PlayerRespawn respawn;
    private bool isTriggered = false;
    public int orderInSequence;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        respawn = GameObject.Find("RespawnPlayer").GetComponent<PlayerRespawn>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // isTriggered limits this to the first entry; an equal or lower order is also rejected by
        // UpdateRespawnPos.
        if (collision.CompareTag("Player") && isTriggered == false)
        {
            isTriggered = true;
            respawn.UpdateRespawnPos(this);
            gameObject.GetComponent<SpriteRenderer>().sprite = spawnPointSprite;
            audioSource.Play();
        }
    }
}
