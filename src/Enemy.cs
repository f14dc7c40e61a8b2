/*
 * Runs one enemy that patrols a line, notices the player by a raycast, then chases along a grid
 * route and shoots. Each FixedUpdate handles death first, pauses while the player is dead, updates
 * the red hit flash, and then either chases or patrols. IsTryToNear decides which branch runs and
 * whether firing is allowed, and its first success switches the enemy from patrol to chase.
 * Chasing, done only while the player stays in sight, runs a breadth-first search over 200 by 200
 * unit cells from lastPos to the player's cell. Patrol also rewrites lastPos, so a chase starts
 * from wherever the patrol stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float healthPoints = 100;
    /// <summary>
    /// Ranges are world units: detectRange limits the sight ray, shootRange gates firing, and the
    /// enemy stops walking when nearer than stopRange.
    /// </summary>
    public float detectRange = 8;    
    public float shootRange = 6;    
    public float stopRange = 3;
    /// <summary>
    /// Seconds between shots once firing; the cooldown restarts at 1 second whenever the player is
    /// out of sight or range.
    /// </summary>
    public float shootSpeedSeconds = 3f;
    public float walkSpeed = 1f;
    public int damage = 1;
    public float enemyRotationSpeed = 180f;        
    private float nowPatrolDistance;    
    private Vector3 pivotPosition;    
    /// <summary>
    /// Set on first sighting and not cleared in this class, so the detection sound plays once.
    /// </summary>
    private bool stopPatrol;
    public AudioClip enemyShoot;
    public AudioClip enemyDeath;
    public AudioClip enemyHit;
    public AudioClip enemyDetection;
    private float shootCooldown;
    public Transform player;
    public EnemyBullet bulletType;

    /// <summary>
    /// Grids indexed [x][y], one entry per unit cell: levelMap holds passable cells, dirtyMap is
    /// the per-search copy whose cells turn false once queued, and routeInfo keeps each reached
    /// cell's predecessor.
    /// </summary>
    List<List<bool>> levelMap;
    List<List<bool>> dirtyMap;
    List<List<Vector2Int>> routeInfo;
    /// <summary>
    /// Cell the route search starts from; it advances only when the enemy's truncated position
    /// reaches the next route cell.
    /// </summary>
    Vector2Int lastPos;
    List<Vector2Int> routeToPlayer;

    private AudioSource audioSource;
    /// <summary>
    /// Counts down from hitFlashTime after a hit; the sprite is red while it is above zero.
    /// </summary>
    private float timeSinceHit;
    private SpriteRenderer sr;
    private Color basicColor;
    private Color hitColor;

    public Sprite damaged;
    public Sprite highlyDamaged;

    private float health = 1;
    /// <summary>
    /// The grids cover world x and y from 0 up to 200, since cell indices are positions truncated
    /// to int.
    /// </summary>
    private int maxLevelSizeX = 200;
    private int maxLevelSizeY = 200;
    
    private float hitFlashTime = 0.1f;

    public bool isPatrol = true;    
    public Vector2 patrolDirectionNoNormalized = new Vector2(0, -1);    
    public float patrolDistance = 4;    
    /// <summary>
    /// With patrolDistance 4, true keeps the offset within -2..2 around the spawn; false shifts the
    /// range to 0..4, so the spawn is one end.
    /// </summary>
    public bool isStartFromMiddlePoint = true;    
    private bool isPatrolDirectionForward = true;

    private float rotationAngle;
    private Transform muzzle;
    public PlayerHealth playerHealth;
    private ParticleSystem deathParticle;
    private Animator animator;
    public GameObject healthPickUp;

    private bool isDeathEffect;

    /// <summary>
    /// Facing angle in degrees that bullets are fired along; it eases toward rotationAngle while
    /// chasing and flips by 180 at patrol ends.
    /// </summary>
    private float curRotation;

    // Start is called before the first frame update
    void Start()
    {
        // Child objects are found by name, so the prefab needs children named DebrisParticleSystem
        // and Muzzle.
        deathParticle = transform.Find("DebrisParticleSystem").GetComponent<ParticleSystem>();
        animator = GetComponent<Animator>();

        // The player is looked up once by name and once by tag; both lookups have to find an
        // object, or Start stops with an exception.
        player = GameObject.Find("Player").transform;
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
        health = healthPoints;
        // The first shot waits a random 1 to 2 seconds, so enemies created together do not fire in
        // unison.
        shootCooldown = Random.Range(1f, 2f);
        pivotPosition = transform.position;
        sr = GetComponent<SpriteRenderer>();
        basicColor = sr.color;
        hitColor = Color.red;
        audioSource = GetComponent<AudioSource>();
        // Uses the saved linear SFX volume directly, defaulting to 1.
        audioSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
        muzzle = transform.Find("Muzzle");

        // Every cell starts passable; each of the three grids holds 200 × 200 = 40,000 entries.
        levelMap = new List<List<bool>>();
        for (int i = 0; i < maxLevelSizeX; i++)
        {
            levelMap.Add(new List<bool>());
            for (int j = 0; j < maxLevelSizeY; j++)
            {
                levelMap[i].Add(true);
            }
        }

        dirtyMap = new List<List<bool>>();
        for (int i = 0; i < maxLevelSizeX; i++)
        {
            dirtyMap.Add(new List<bool>());
            for (int j = 0; j < maxLevelSizeY; j++)
            {
                dirtyMap[i].Add(true);
            }
        }

        routeInfo = new List<List<Vector2Int>>();
        for (int i = 0; i < maxLevelSizeX; i++)
        {
            routeInfo.Add(new List<Vector2Int>());
            for (int j = 0; j < maxLevelSizeY; j++)
            {
                // (-1, -1) marks a cell with no predecessor; the route walk-back stops on it.
                routeInfo[i].Add(new Vector2Int(-1,-1));
            }
        }

        routeToPlayer = new List<Vector2Int>();
        // Truncation picks the cell: a spawn at (3.7, 5.2) starts in cell (3, 5).
        lastPos = new Vector2Int((int)transform.position.x, (int)transform.position.y);

        curRotation = transform.rotation.eulerAngles.z;

        if (isPatrol)
        {
            // Patrolling enemies face their patrol direction; the default (0, -1) gives -90
            // degrees, facing down.
            curRotation = Mathf.Atan2(patrolDirectionNoNormalized.y, patrolDirectionNoNormalized.x) * Mathf.Rad2Deg;
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Death spans several steps. The first drops a health pickup about half the time, plays
        // debris and sound, and hides the sprite. Later steps schedule removal after 0.5 seconds,
        // so the child particles keep running meanwhile.
        if (health <= 0)
        {
            if (!isDeathEffect)
            {
                isDeathEffect = true;
                if (Random.Range(0f, 1f) < 0.5)
                {
                    GameObject curPickUp = Instantiate(healthPickUp);
                    curPickUp.transform.position = transform.position;
                    curPickUp.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                deathParticle.Play();
                AudioSource.PlayClipAtPoint(enemyDeath, transform.position, 0.8f);
                sr.enabled = false;
            }
            else
            {
                Destroy(gameObject, 0.5f);
            }
            return;
        }

        if (!playerHealth.IsPlayerAlive())
        {
            return;
        }

        if (timeSinceHit > 0)
        {
            timeSinceHit -= Time.deltaTime;
            if (timeSinceHit < 0)
            {
                timeSinceHit = 0;
            }
            sr.color = hitColor;
        }
        else
        {
            sr.color = basicColor;
        }

        // Called once per step because it has side effects: on success it clears isPatrol and sets
        // stopPatrol, which the branch tests below read.
        bool isTryToNear = IsTryToNear();
        if (isTryToNear && stopPatrol)
        {
            if (playerHealth.IsPlayerAlive())
            {
                int animIndex = 0;
                Vector2Int startPos = lastPos;
                Vector2Int endPos = new Vector2Int((int)player.position.x, (int)player.position.y);

                // Each chase step copies the whole levelMap into dirtyMap, resetting the visited
                // marks from the previous search.
                for (int i = 0; i < maxLevelSizeX; i++)
                {
                    for (int j = 0; j < maxLevelSizeY; j++)
                    {
                        dirtyMap[i][j] = levelMap[i][j];
                    }
                }

                // Breadth-first search: each cell is marked false when queued, so it is queued
                // once, and routeInfo records where it was reached from. All eight neighbours
                // count as one step, so diagonal moves cost the same as straight ones. The search
                // ends when the player's cell is dequeued.
                Queue<Vector2Int> nextList = new Queue<Vector2Int>();
                routeToPlayer.Clear();
                nextList.Enqueue(startPos);
                while (nextList.Count > 0)
                {
                    Vector2Int input = nextList.Dequeue();
                    if (input == endPos)
                    {
                        break;
                    }
                    if (input.x < maxLevelSizeX - 1)
                    {
                        if (dirtyMap[input.x + 1][input.y])
                        {
                            dirtyMap[input.x + 1][input.y] = false;
                            routeInfo[input.x + 1][input.y] = input;
                            nextList.Enqueue(new Vector2Int(input.x + 1, input.y));
                        }
                    }
                    if (input.x > 0)
                    {
                        if (dirtyMap[input.x - 1][input.y])
                        {
                            dirtyMap[input.x - 1][input.y] = false;
                            routeInfo[input.x - 1][input.y] = input;
                            nextList.Enqueue(new Vector2Int(input.x - 1, input.y));
                        }
                    }
                    if (input.y < maxLevelSizeY - 1)
                    {
                        if (dirtyMap[input.x][input.y + 1])
                        {
                            dirtyMap[input.x][input.y + 1] = false;
                            routeInfo[input.x][input.y + 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x, input.y + 1));
                        }
                    }
                    if (input.y > 0)
                    {
                        if (dirtyMap[input.x][input.y - 1])
                        {
                            dirtyMap[input.x][input.y - 1] = false;
                            routeInfo[input.x][input.y - 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x, input.y - 1));
                        }
                    }
                    if (input.x < maxLevelSizeX - 1 && input.y < maxLevelSizeY - 1)
                    {
                        if (dirtyMap[input.x + 1][input.y + 1])
                        {
                            dirtyMap[input.x + 1][input.y + 1] = false;
                            routeInfo[input.x + 1][input.y + 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x + 1, input.y + 1));
                        }
                    }
                    if (input.y > 0 && input.x > 0)
                    {
                        if (dirtyMap[input.x - 1][input.y - 1])
                        {
                            dirtyMap[input.x - 1][input.y - 1] = false;
                            routeInfo[input.x - 1][input.y - 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x - 1, input.y - 1));
                        }
                    }
                    if (input.y < maxLevelSizeY - 1 && input.x > 0)
                    {
                        if (dirtyMap[input.x - 1][input.y + 1])
                        {
                            dirtyMap[input.x - 1][input.y + 1] = false;
                            routeInfo[input.x - 1][input.y + 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x - 1, input.y + 1));
                        }
                    }
                    if (input.x < maxLevelSizeX - 1 && input.y > 0)
                    {
                        if (dirtyMap[input.x + 1][input.y - 1])
                        {
                            dirtyMap[input.x + 1][input.y - 1] = false;
                            routeInfo[input.x + 1][input.y - 1] = input;
                            nextList.Enqueue(new Vector2Int(input.x + 1, input.y - 1));
                        }
                    }
                }

                Vector2Int cur = endPos;
                routeToPlayer.Add(cur);
                // Walking predecessors back from the player fills the list player-first, so its
                // last entry is the start cell and the one before it is the next cell to step
                // into.
                while (cur != startPos && cur.x >= 0 && cur.y >= 0)
                {
                    cur = routeInfo[cur.x][cur.y];
                    routeToPlayer.Add(cur);
                }

                // Example: start (3, 5) and player (5, 5) give [(5, 5), (4, 5), (3, 5)], so index
                // 1 picks (4, 5). If both share a cell, the list has one entry and Max keeps the
                // index at 0.
                int index = Mathf.Max(0, routeToPlayer.Count - 2);

                Vector3 destination = new Vector3(routeToPlayer[index].x + 0.5f, routeToPlayer[index].y + 0.5f, player.position.z);
                // Facing follows the straight line to the player, not the route.
                Vector2 direction2 = player.position - transform.position;

                rotationAngle = Mathf.Atan2(direction2.y, direction2.x) * Mathf.Rad2Deg;
                
                // Turning per step is capped at enemyRotationSpeed times the step; 180 degrees per
                // second with a 0.02 second step allows 3.6 degrees.
                curRotation = Quaternion.RotateTowards(
                    Quaternion.Euler(0, 0, curRotation),
                    Quaternion.Euler(0, 0, rotationAngle),
                    enemyRotationSpeed * Time.deltaTime).eulerAngles.z;

                direction2 = new Vector2(Mathf.Cos(curRotation * Mathf.Deg2Rad), Mathf.Sin(curRotation * Mathf.Deg2Rad));

                // The axis with the largest dot product picks the walk animation: facing 30
                // degrees gives (0.87, 0.5), so right wins. On an exact tie such as 45 degrees,
                // the earlier test wins, so horizontal animations take priority.
                float xGo = Vector2.Dot(direction2, new Vector2(1, 0));
                float xGoNot = Vector2.Dot(direction2, new Vector2(-1, 0));
                float yGo = Vector2.Dot(direction2, new Vector2(0, 1));
                float yGoNot = Vector2.Dot(direction2, new Vector2(0, -1));

                if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == xGo)
                {
                    animIndex = 1;
                }
                else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == xGoNot)
                {
                    animIndex = 2;
                }
                else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == yGo)
                {
                    animIndex = 3;
                }
                else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == yGoNot)
                {
                    animIndex = 4;
                }

                if (animIndex == 0)
                {
                    animator.Play("EnemyIdle");
                }
                else if (animIndex == 1)
                {
                    animator.Play("EnemyGoRight");
                }
                else if (animIndex == 2)
                {
                    animator.Play("EnemyGoLeft");
                }
                else if (animIndex == 3)
                {
                    animator.Play("EnemyGoUp");
                }
                else if (animIndex == 4)
                {
                    animator.Play("EnemyGoDown");
                }
                // Moves at walkSpeed units per second toward the next cell's centre (the 0.5
                // offsets above), but halts inside stopRange.
                if (Vector2.Distance(transform.position, player.position) > stopRange)
                {
                    transform.position += (destination - transform.position).normalized * walkSpeed * Time.deltaTime;
                }
                // lastPos moves on only once the truncated position lies in the target cell, so
                // until then the next search still starts from the previous cell.
                if (routeToPlayer[index] == new Vector2Int((int)transform.position.x, (int)transform.position.y))
                {
                    lastPos = routeToPlayer[index];
                }
            }
            else
            {
                isPatrol = true;
            }
        }
        else
            if (!isTryToNear && isPatrol)
        {
            float patrolCenterAccuracy = 0;
            if (!isStartFromMiddlePoint)
            {
                patrolCenterAccuracy = patrolDistance / 2;
            }
            if (isPatrolDirectionForward)
            {
                nowPatrolDistance += Time.deltaTime * walkSpeed;
                Vector2 pos = nowPatrolDistance * patrolDirectionNoNormalized.normalized;
                // Position is set from pivotPosition each step rather than added to, so the enemy
                // stays on the patrol line.
                transform.position = pivotPosition + new Vector3(pos.x, pos.y, 0);
            }
            else
            {
                nowPatrolDistance -= Time.deltaTime * walkSpeed;
                Vector2 pos = nowPatrolDistance * patrolDirectionNoNormalized.normalized;
                transform.position = pivotPosition + new Vector3(pos.x, pos.y, 0);
            }

            if (nowPatrolDistance > patrolDistance / 2 + patrolCenterAccuracy || nowPatrolDistance < -patrolDistance / 2 + patrolCenterAccuracy)
            {
                curRotation += 180;
                isPatrolDirectionForward = !isPatrolDirectionForward;
            }
            // The search for the player starts from the cell the patrol has reached.
            lastPos = new Vector2Int((int)transform.position.x, (int)transform.position.y);

            int animIndex = 0;
            Vector2 direction2;
            if (isPatrolDirectionForward)
            {
                direction2 = patrolDirectionNoNormalized;
            }
            else
            {
                direction2 = - patrolDirectionNoNormalized; 
            }
            rotationAngle = Mathf.Atan2(direction2.y, direction2.x) * Mathf.Rad2Deg;
            // The muzzle sits 1.2 units out along the heading; patrolling down places it at (0,
            // -1.2).
            muzzle.localPosition = 1.2f * new Vector3(Mathf.Cos(rotationAngle * Mathf.Deg2Rad), Mathf.Sin(rotationAngle * Mathf.Deg2Rad), 0);

            float xGo = Vector2.Dot(direction2, new Vector2(1, 0));
            float xGoNot = Vector2.Dot(direction2, new Vector2(-1, 0));
            float yGo = Vector2.Dot(direction2, new Vector2(0, 1));
            float yGoNot = Vector2.Dot(direction2, new Vector2(0, -1));

            if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == xGo)
            {
                animIndex = 1;
            }
            else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == xGoNot)
            {
                animIndex = 2;
            }
            else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == yGo)
            {
                animIndex = 3;
            }
            else if (Mathf.Max(xGo, xGoNot, yGo, yGoNot) == yGoNot)
            {
                animIndex = 4;
            }

            if (animIndex == 0)
            {
                animator.Play("EnemyIdle");
            }
            else if (animIndex == 1)
            {
                animator.Play("EnemyGoRight");
            }
            else if (animIndex == 2)
            {
                animator.Play("EnemyGoLeft");
            }
            else if (animIndex == 3)
            {
                animator.Play("EnemyGoUp");
            }
            else if (animIndex == 4)
            {
                animator.Play("EnemyGoDown");
            }
        }

        // Firing needs sight from IsTryToNear and a distance under shootRange; the cooldown only
        // runs while both hold.
        if (isTryToNear && SearchForTarget())
        {
            shootCooldown -= Time.deltaTime;
            if (shootCooldown <= 0 && health > 0)
            {
                EnemyBullet curBullet = Instantiate(bulletType);
                float rot = curRotation;
                curBullet.direction = new Vector2(Mathf.Cos(rot * Mathf.Deg2Rad), Mathf.Sin(rot * Mathf.Deg2Rad));
                // The bullet appears 0.8 units from the centre, rotated 10 degrees clockwise from
                // the facing, yet it flies along the facing itself.
                curBullet.transform.position = transform.position + 0.8f * new Vector3(Mathf.Cos((curRotation - 10f) * Mathf.Deg2Rad), Mathf.Sin((curRotation - 10f) * Mathf.Deg2Rad), 0);
                curBullet.transform.rotation = Quaternion.Euler(0, 0, rot);
                curBullet.Target = player.gameObject;
                curBullet.damage = damage;
                curBullet.father = this.gameObject;

                shootCooldown = shootSpeedSeconds;

                audioSource.PlayOneShot(enemyShoot);
            }
        }
        else
        {
            shootCooldown = 1;
        }
    }

    /// <summary>
    /// Pure distance test with no line-of-sight check; the caller pairs it with IsTryToNear for
    /// sight.
    /// </summary>
    private bool SearchForTarget()
    {        
        if (Vector2.Distance(player.position, transform.position) < shootRange)
        {
			return true;
        }
        else
        {
			return false;
		}		        
    }    
    
    /// <summary>
    /// The ray stops at the first collider on the layers in layerMask, and the player counts as
    /// seen only if that first hit has the Player tag. Anything nearer on those layers blocks
    /// sight.
    /// </summary>
    private bool IsTryToNear()
    {   
        int layerMask = 17984;
        RaycastHit2D raycast = Physics2D.Raycast(transform.position, (player.position - transform.position).normalized, detectRange, layerMask);
        if (raycast.collider && raycast.collider.gameObject.CompareTag("Player"))
        {
            isPatrol = false;
            if (!stopPatrol)
            {              
                audioSource.PlayOneShot(enemyDetection);
                stopPatrol = true;
            }
            return true;            
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only lowers health and starts the flash; death itself is handled in the next FixedUpdate.
    /// </summary>
    public void GetDamage(int damage)
    {
        Debug.Log("Enemy Get Damaged!");
        audioSource.PlayOneShot(enemyHit, 0.6f);
        health -= damage;
        timeSinceHit = hitFlashTime;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            // Pushes away from the first contact by a fifth of walkSpeed times the offset from
            // that contact: walkSpeed 1 and a contact 0.5 units to the right move the enemy 0.1 to
            // the left.
            Vector2 push = (walkSpeed * 0.2f * (new Vector2(transform.position.x, transform.position.y) - collision.contacts[0].point));
            transform.position += new Vector3(push.x, push.y, 0);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detectRange);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, shootRange);
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, stopRange);
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, patrolDistance);
    }
}
