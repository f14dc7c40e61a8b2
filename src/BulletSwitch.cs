using UnityEngine;

/// <summary>
/// A switch that, once hit, slides its door by distance and optionally sets off an enemy spawner.
/// </summary>
public class BulletSwitch : MonoBehaviour
{
    // Reference to the door this bullet switch is associated with.
    public GameObject door;

    // The distance the door will move when the switch is activated.
    public float distance;

    // The direction in which the door will move when the switch is activated.
    public Vector3 direction;

    // The speed at which the door will move.
    public float speed;

    // Determines if this bullet switch can be triggered by a ricochet bullet.
    public bool isTriggerByRicochetBullet = true;

    // State to check if switch is activated.
    protected bool state;

    // Distance the door has moved.
    protected float disMoved;

    private Animator anim;

    // Sound that plays when the switch is turned on.
    public AudioClip switchOn;

    // Reference to the enemy spawner associated with this switch.
    public GameObject enemySpawner;

    private void Start()
    {
        // Initialize distance the door has moved and get animator component.
        disMoved = distance;
        // Starting at distance means the door is treated as fully moved and stays put until
        // activation.
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // Update animator state based on switch state.
        anim.SetBool("isFlipped", state);

        // Move door based on switch state.
        if (!state)
        {
            // Move door backward if switch is off.
            if (disMoved < distance)
            {
                // Never reached as shown: state only turns on, and disMoved starts at distance.
                door.transform.position -= (direction.normalized) * Time.deltaTime * speed;
                disMoved += Time.deltaTime * speed;
            }
            return;
        }
        // Move door forward if switch is on.
        if (state && disMoved < distance)
        {
            door.transform.position += (direction.normalized) * Time.deltaTime * speed;
            // The last frame can overshoot distance by up to one frame's movement.
            disMoved += Time.deltaTime * speed;
        }
    }

    // Activates the bullet switch, triggers associated door movement, and spawns enemies.
    public void ActivateSwitch()
    {
        // Only the first activation counts, so the spawner fires once.
        if (!state)
        {
            // Trigger the enemy spawner if it's associated with this switch.
            if (enemySpawner)
            {
                enemySpawner.GetComponent<EnemySpawner>().TriggerSpawn();
            }

            state = true;
            // Restarting from 0 lets Update slide the door the full distance.
            disMoved = 0;

            // Play switch activation sound.
            AudioSource.PlayClipAtPoint(switchOn, transform.position, 2);
        }
    }
}
