/*
 * Moves an enemy bullet by its transform each physics step, at speed times its direction. It
 * bounces off fixed boxes the way BulletDamage does, becoming electric as it does so. It damages
 * enemies other than the one that fired it, damages turrets only when electric, and damages the
 * player while they are alive.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [HideInInspector]
    public Vector2 direction;

    public float speed = 6f;
    [HideInInspector]
    public int damage;

    public PlayerHealth playerHealth;

    private Vector2 newDirection;
    public Color hitColor = Color.grey;
    private bool hitBox;
    public GameObject Target;
    private bool hasElectricity;
    private SpriteRenderer sr;
    public Material ricochetMaterial;
    private ParticleSystem _particleSystem;
    public GameObject regularBulletPS;

    [HideInInspector]
    public GameObject father;
    // Start is called before the first frame update
    void Start()
    {
        Target = GameObject.Find("Player");
        sr = GetComponent<SpriteRenderer>();
        _particleSystem = GetComponentInChildren<ParticleSystem>();
    }

    void FixedUpdate()
    {
        if (hitBox)
        {
            direction = newDirection;
            hitBox = false;
        }
        // Time.deltaTime inside FixedUpdate gives the fixed step, so the distance covered per step
        // is direction times speed times that step.
        this.transform.position = new Vector3(transform.position.x + direction.x * speed * Time.deltaTime,
                                           transform.position.y + direction.y * speed * Time.deltaTime, transform.position.z);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy takes effect at the end of the frame, so the tag checks below still run for this
        // contact.
        if (other.gameObject.CompareTag("Wall") || other.gameObject.CompareTag("Door"))
        {
            Destroy(gameObject);
        }
        if (other.gameObject.CompareTag("Boxes"))
        {
            if (other.gameObject.GetComponent<MovableBox>().isMovable)
            {
                Destroy(gameObject);
            }

            else
            {
                regularBulletPS.SetActive(false);
                Vector2 closestPoint = other.ClosestPoint(this.transform.position);
                Vector2 hitPoint = new Vector2(transform.position.x, transform.position.y) - closestPoint;

                newDirection = Vector2.Reflect(direction, hitPoint.normalized);
                other.gameObject.GetComponent<AudioSource>().PlayOneShot(other.gameObject.GetComponent<MovableBox>().ricochetSound);
                transform.Rotate(0, 0, Vector2.SignedAngle(direction, newDirection));
                // Moves the bullet by its offset from the box's nearest point, pushing it that far
                // further out from the surface.
                transform.Translate(new Vector3(hitPoint.x, hitPoint.y, 0), Space.World);
                hitBox = true;
                hasElectricity = true;
                sr.material = ricochetMaterial;
                _particleSystem.Play();
            }
            
        }
        if (other.gameObject.CompareTag("Enemy"))
        {
            
            Enemy enemy;
            if(other.gameObject.TryGetComponent<Enemy>(out enemy))
            {
                if (father == other.gameObject)
                {
                    // Leaves the whole handler, so the bullet keeps flying through the enemy that
                    // fired it.
                    return;
                }
                enemy.GetDamage(damage);
                Destroy(gameObject);
            }
           
            else
            {
                Turret turret;
                if(other.gameObject.TryGetComponent<Turret>(out turret))
                {
                    if (hasElectricity)
                    {
                        turret.GetDamage(damage);
                    }
                    Destroy(gameObject);
                }
               
            }

        }
        
        if (other.gameObject.CompareTag("Player"))
        {

            PlayerHealth player;
            if (other.gameObject.TryGetComponent<PlayerHealth>(out player) && player.IsPlayerAlive())
            {
                player.TakeEnemyDamage(damage);
            }

            // The bullet is removed on any contact with the player, even one whose health reports
            // them as dead.
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Boxes"))
        {
            Destroy(gameObject);
        }
    }
}
