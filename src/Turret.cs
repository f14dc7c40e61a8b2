/*
 * Drives a stationary enemy gun that fires EnemyBullet copies at a fixed interval. When marked
 * super, it turns toward the player and fires only while the player is within
 * superTurretShootRange. Update does nothing while the player is dead or more than 35 units away,
 * then handles death, aim, firing and the red hit flash in that order. GetDamage lowers health and
 * restarts the flash, while the death itself is carried out by Update.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    public float healthPoints = 100;
    public float shootSpeedSeconds = 0.5f;
    public int damage = 1;
    public EnemyBullet bulletType;
    public Transform player;
    public bool isSuperTurret;
    public Vector2 shootDirectionNotNormalized = new Vector2(-1, 0);
    public float superTurretShootRange = 10;
    public float rotateSpeedDegrees = 15f;
    public AudioClip enemyShoot;
    public AudioClip enemyDeath;
    public AudioClip enemyHit;
    private AudioSource audioSource;
    private float timeSinceHit;
    private SpriteRenderer sr;
    private Color basicColor;
    private Color hitColor;
    private float shootCooldown;
    private ParticleSystem deathParticle;
    private float health = 1;
    private float hitFlashTime = 0.1f;
    public PlayerHealth playerHealth;
    private bool isDeathEffect;


    // Start is called before the first frame update
    void Start()
    {
        deathParticle = transform.Find("DebrisParticleSystem").GetComponent<ParticleSystem>();
        player = GameObject.Find("Player").transform;
        sr = GetComponent<SpriteRenderer>();
        basicColor = Color.white;
        hitColor = Color.red;
        health = healthPoints;
        shootCooldown = shootSpeedSeconds;
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
        // The sprite's up axis is aimed along the shot direction, hence the minus 90: the default
        // (-1, 0) gives atan2 180, so a rotation of 90 degrees.
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(shootDirectionNotNormalized.y, shootDirectionNotNormalized.x) * Mathf.Rad2Deg - 90);
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerHealth.IsPlayerAlive())
        {
            return;
        }
        // Because this return comes first, the death handling below also waits until the player is
        // within 35 units.
        if (Vector2.Distance(transform.position, player.position) > 35) // optimization with lazy update - Turret dont see the player from other side of the screen
        {
            return;
        }

        if (health <= 0)
        {
            // Death takes several updates: the first plays debris and sound and hides the sprite,
            // and later ones schedule removal after 0.5 seconds.
            if (!isDeathEffect)
            {
                isDeathEffect = true;
                deathParticle.Play();
                AudioSource.PlayClipAtPoint(enemyDeath, transform.position);
                sr.enabled = false;
            }
            else
            {
                Destroy(gameObject, 0.5f);
            }
            return;
        }

        // The cooldown keeps running down while a super turret waits out of range, so it fires on
        // the first update the player enters range.
        shootCooldown -= Time.deltaTime;
        if (isSuperTurret && Vector2.Distance(transform.position, player.position) <= superTurretShootRange)
        {
            shootDirectionNotNormalized = (player.position - transform.position);
            // Turning is capped at rotateSpeedDegrees per second, so a fast-moving player can
            // outpace the aim.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, 
                Quaternion.Euler(0, 0, (Mathf.Atan2(shootDirectionNotNormalized.y, shootDirectionNotNormalized.x) * Mathf.Rad2Deg - 90)), 
                rotateSpeedDegrees * Time.deltaTime);
        }
        if (shootCooldown <= 0)
        {
            if (!isSuperTurret || (isSuperTurret && Vector2.Distance(transform.position, player.position) <= superTurretShootRange))
            {
                shootCooldown = shootSpeedSeconds;
                EnemyBullet curBullet = Instantiate(bulletType);
                // Undoes the minus 90 from Start: with rotation 90 the angle is 0, giving (1, 0),
                // which is negated to (-1, 0), the original shot direction.
                curBullet.direction = -new Vector2(Mathf.Cos((transform.rotation.eulerAngles.z - 90) * Mathf.Deg2Rad), Mathf.Sin((transform.rotation.eulerAngles.z - 90) * Mathf.Deg2Rad));
                // The muzzle is looked up by child name on every shot.
                curBullet.transform.position = transform.Find("Muzzle").position;
                curBullet.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 0, -90));
                curBullet.Target = player.gameObject;
                curBullet.damage = damage;
                audioSource.PlayOneShot(enemyShoot);
            }
        }

        // Red while the 0.1 second flash timer set by GetDamage is still counting down.
        if ( timeSinceHit > 0 )
        {
            timeSinceHit -= Time.deltaTime;
            if ( timeSinceHit < 0 )
            {
                timeSinceHit = 0;
            }
            if (sr)
            {
                sr.color = hitColor;
            }
        }
        else
        {
            if (sr)
            {
                sr.color = basicColor;
            }            
        }
    }

    public void GetDamage(float damage)
    {
        health -= damage;
        timeSinceHit = hitFlashTime;
        audioSource.PlayOneShot(enemyHit);
    }
}
