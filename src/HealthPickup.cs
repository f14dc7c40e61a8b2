/*
 * Heals the player on contact by passing negative damage to PlayerHealth. It plays a sound and a
 * particle effect on the player, then removes itself.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public int health = 10;
    private AudioSource audioSource;
    public AudioClip pickUpSound;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerHealth player;
            if (collision.gameObject.TryGetComponent<PlayerHealth>(out player) && player.IsPlayerAlive())
            {
                AudioSource.PlayClipAtPoint(pickUpSound, transform.position, 50000);
                // Negative damage heals: with health 10, TakeEnemyDamage receives -10.
                player.TakeEnemyDamage(-health);
                // Needs a child named HealthPickupPS with a ParticleSystem on the player.
                player.gameObject.transform.Find("HealthPickupPS").GetComponent<ParticleSystem>().Play();

                
                
                
            }
            // The pickup is consumed on any player contact, even when no healing happened.
            Destroy(gameObject);

        }
    }
}
