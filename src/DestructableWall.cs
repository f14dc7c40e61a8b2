/*
 * Gives a wall 100 health that bullets wear down. Update shows more damaged sprites as health
 * drops, then plays a particle burst once and deletes the object after the particles finish.
 */
using UnityEngine;

public class DestructableWall : MonoBehaviour
{
    float maxHealth = 100f;
    private float currentHealth;
    private ParticleSystem ps;
    private bool isPSPlayed;
    public Sprite sprite3;
    public Sprite sprite2;
    public Sprite sprite1;
    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
        ps = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // The checks run in order, so the lowest threshold reached wins: at 40 health, sprite3 is
        // set and then replaced by sprite2.
        if (currentHealth <= 75f)
        {
            spriteRenderer.sprite = sprite3;
        }
        if (currentHealth <= 50f)
        {
            spriteRenderer.sprite = sprite2;
        }
        if (currentHealth <= 25f)
        {
            spriteRenderer.sprite = sprite1;
        }
        // On the first dead frame the particles start and the sprite is hidden. Later frames wait
        // until the particles stop, and then the next check destroys the object.
        if(!IsEntityAlive()&& !ps.isPlaying && !isPSPlayed)//playes only once
        {
            ps.Play();
            isPSPlayed = true;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
        if(!IsEntityAlive() && !ps.isPlaying && isPSPlayed)
        {
            Destroy(gameObject);
        }
    }

    public bool IsEntityAlive()
    {
        if (currentHealth <= 0f)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void TakingDamage(float amount)
    {
        // No clamp, so health can go below zero; IsEntityAlive treats any value of 0 or less as
        // dead.
        currentHealth -= amount;
    }
}
