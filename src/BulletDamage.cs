/*
 * Handles a Rigidbody2D bullet: it damages what it hits, pushes movable boxes, bounces off fixed
 * boxes and trips bullet switches. Contact handling happens in OnTriggerEnter2D. A bounce cannot
 * set the velocity there directly, so it stores the reflected velocity and sets hitBox, and
 * FixedUpdate applies it on the next physics step. A bounce also turns the bullet electric, which
 * it needs to harm turrets and to trip switches that require a ricochet. Until something sets
 * hasHitGameObject, Update keeps scheduling a one-second destroy.
 */
using UnityEngine;

public class BulletDamage : MonoBehaviour
{
    [Header("Bullet Information")]
    [SerializeField]
    private int bulletDamage;
    private Rigidbody2D rb;
    /// <summary>
    /// Set by a bounce off a fixed box; FixedUpdate then writes newVelocity to the body and clears
    /// the flag.
    /// </summary>
    public bool hitBox;
    /// <summary>
    /// Once set, Update stops scheduling the one-second timed destroy.
    /// </summary>
    private bool hasHitGameObject;
    private Vector2 newVelocity;
    /// <summary>
    /// Becomes true only after a ricochet off an immovable box.
    /// </summary>
    private bool isElectric;
    private ParticleSystem ElectricBulletparticleSystem;
    public GameObject regularBulletPS;
    public Color hitColor = Color.grey;
    private SpriteRenderer sr;
    public Material ricochetMaterial;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        ElectricBulletparticleSystem = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the bullet has hit nothing, a destroy one second later is requested every frame.
        if (gameObject.activeInHierarchy)
        {
            if (!hasHitGameObject)
            {
                Destroy(gameObject, 1.0f);
            }
        }

    }

    private void FixedUpdate()
    {
        if (hitBox)
        {
            // The reflected velocity is applied here, on the physics step, not inside the trigger
            // callback.
            rb.velocity = newVelocity;
            hitBox = false;
            
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        

        if (collision.gameObject.CompareTag("Enemy"))
        {
            hasHitGameObject = true;
            // An Enemy-tagged object with neither an Enemy nor a Turret component does not stop
            // the bullet.
            if(collision.gameObject.TryGetComponent<Enemy>(out Enemy enemy))
            {
                enemy.GetDamage(bulletDamage);
                Destroy(gameObject);
            }
            else
            {
                if (collision.gameObject.TryGetComponent<Turret>(out Turret turret))
                {
                    // Turrets take damage only from ricocheted bullets, but any bullet that
                    // reaches one is destroyed.
                    if (isElectric)
                    {
                        turret.GetDamage(bulletDamage);

                    }
                    Destroy(gameObject);
                }
            }
            

        }
        if (collision.gameObject.CompareTag("Wall") || collision.gameObject.CompareTag("Door"))
        {
            hasHitGameObject = true;
            Destroy(gameObject);
        }

        if (collision.gameObject.CompareTag("Boxes"))
        {
            MovableBox movableBox = collision.gameObject.GetComponent<MovableBox>();
            if (movableBox.isMovable)
            {

                hasHitGameObject = true;
                // Pushes the box along the bullet's direction of travel, with force equal to the
                // box's moveSpeed, whatever the bullet's speed.
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(rb.velocity.normalized * movableBox.moveSpeed);
                Destroy(gameObject);
            }
            else
            {

                regularBulletPS.SetActive(false);
                // The normal runs from the nearest point on the box to the bullet's centre: a
                // bullet at (1, 0.5) whose closest point is (1, 0) gives normal (0, 1), so a
                // velocity of (3, -4) reflects to (3, 4).
                Vector2 closestPoint = collision.ClosestPoint(this.transform.position);
                Vector2 hitPoint = new Vector2(transform.position.x, transform.position.y) - closestPoint;
                newVelocity = Vector2.Reflect(rb.velocity, hitPoint.normalized);
                collision.gameObject.GetComponent<AudioSource>().PlayOneShot(collision.gameObject.GetComponent<MovableBox>().ricochetSound);
                // Turns the sprite by the same angle the velocity turned, so it faces its new
                // heading.
                transform.Rotate(0, 0, Vector2.SignedAngle(rb.velocity, newVelocity));
                hitBox = true;
                hasHitGameObject = true;
                isElectric = true;
                sr.material = ricochetMaterial;
                ElectricBulletparticleSystem.Play();
            }

        }
        if (collision.gameObject.CompareTag("BulletSwitch"))
        {
            // && binds tighter than ||, so the switch fires if it doesn't require a ricochet, or
            // if it does and this bullet is electric.
            if(isElectric && collision.gameObject.GetComponent<BulletSwitch>().isTriggerByRicochetBullet || !collision.gameObject.GetComponent<BulletSwitch>().isTriggerByRicochetBullet)
            {
                hasHitGameObject = true;
                collision.gameObject.GetComponent<BulletSwitch>().ActivateSwitch();
            }
            
        }
        if (collision.gameObject.TryGetComponent<DestructableWall>(out DestructableWall destructableWall))
        {
            hasHitGameObject = true;
            destructableWall.TakingDamage(bulletDamage);
            Destroy(gameObject);

        }

    }
    /// <summary>
    /// A bullet still overlapping a box after its entry frame is removed, so it cannot stay stuck
    /// inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Boxes"))
        {
            hasHitGameObject = true;
            Destroy(gameObject);
        }
    }

}
