using UnityEngine;

/// <summary>
/// Reads both sticks each frame, turns them into a velocity applied in FixedUpdate, picks one of
/// four facing animations and fires on a timer while the right stick is held.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("JoySticks")]
    public GameObject joystickHolder;
    [SerializeField] private Joystick movementJoyStick; //public var for the left joy stick on the canvas
    [SerializeField] private Joystick rotationJoystick; //public var for the right joy stick on the canvas

    [Space]
    [Header("Idle")]
    public float frequency;
    public float amp;

    /*
    Movement section
    */

    [Header("Movement")]
    private float currentMoveSpeed; //the amount of force (MOVESPEED) the player moves at
    public float maxMoveSpeed;
    private Rigidbody2D rb; //the player's physics body that the force is applied to
    private Vector2 moveDirection; //the normalized vector of the direction the user is moving in
    private float horizontalMove; //left stick horizontal input
    private float verticalMove; //left stick vertical input
    private float rotationMoveX; //right stick horizontal input
    private float rotationMoveY; //right stick vertical input
    private float rotationAngle; //used to see the angle that the user is pressing on the right stick.
    public float innerJoystickDeadzone = 0.1f; //used to set the value of how little the user has to press to get the player to move
    public float shootStartLength = 0.75f;

    /*
    Animations
    */
    [Space]
    [Header("Animation Info")]
    public Animator animator;

    /*
    ShootingSection
    */
    [Space]
    [Header("Weapon Information")]
    private ParticleSystem gunShotParticles; //particle system for the gun muzzle flash
    private AudioSource gunShotAudio; //sfx for the gunshot
    public GameObject bulletPelletePrefab; //the bullet prefab for the bulletpellet
    public Transform shootTransform; //the shooting transform that acts as the player's gun
    [Space]
    [Header("Shooting Force")]
    [SerializeField] private float bulletForce = 10f; //how much force the bullet shoots from
    [SerializeField] private float nextTimeToFire; //used to keep track of shooting
    [SerializeField] private float fireRate; //used to keep track of how fast the player can shoot

    /*
    Movement Particle system section
    */
    [Space]
    [Header("Movement Particle System")]
    public GameObject playerMovePS; //the prefab used to show that the player is moving

    [Space]
    [Header("UI Script Component")]
    public UIManager uI;

    [Space]
    [Header("Player Health Script Component")]
    public PlayerHealth playerHealth;
    // Start is called before the first frame update
    void Start()
    {
        playerHealth = GetComponentInParent<PlayerHealth>();
        gunShotParticles = GetComponentInChildren<ParticleSystem>(); //get the particle component to use in the gun shot
        gunShotAudio = GetComponent<AudioSource>(); //get the audio source component to be used in the gun shot
        gunShotAudio.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
        rb = GetComponent<Rigidbody2D>(); //get the rigibody component on the player to move
        
        uI = FindObjectOfType<UIManager>();
        
        animator.SetInteger("Direction", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(playerHealth.IsPlayerAlive()==true)
        {
            if(uI.isPaused == true)
            {
                joystickHolder.SetActive(false);
            }
            else
            {
                joystickHolder.SetActive(true);
            }
            horizontalMove = movementJoyStick.Horizontal; //set horizontal move equal to the joystick movement's horizontal value
            verticalMove = movementJoyStick.Vertical; //set vertical move equal to the joystick movement's vertical value
            
            rotationMoveX = rotationJoystick.Horizontal; //set the right stick's horizontal value to the rotationMoveX variable
            rotationMoveY = rotationJoystick.Vertical; //set the right stick's vertical value to the rotationMoveY variable

            JoystickDeadzone(); //this is to adjust the player's movement inner deadzone
            Vector2 leftStickVector = new Vector2(horizontalMove, verticalMove); //the left stick's input as a vector
            Vector2 rightStickVector = new Vector2(rotationMoveX, rotationMoveY);
            int facingDirection = 0;

            if(uI.isPaused != true && rightStickVector.sqrMagnitude > 0) //if the right stick's value is greater than 0
            {
                // Right stick wins over left: aiming decides facing and gun position, and the left
                // stick only sets them when the right stick is at rest.
                rotationAngle = Mathf.Atan2(rightStickVector.y, rightStickVector.x) * Mathf.Rad2Deg; //change the angle from radians to degrees
                // Puts the gun point shootStartLength units out along the aim, e.g. 0.75 at 90
                // degrees gives (0, 0.75, 0).
                shootTransform.transform.localPosition = shootStartLength*new Vector3(Mathf.Cos(rotationAngle * Mathf.Deg2Rad), Mathf.Sin(rotationAngle * Mathf.Deg2Rad), 0f);
                float dotProductRight = Vector2.Dot(rightStickVector, new Vector2(1, 0));
                float dotProductLeft = Vector2.Dot(rightStickVector, new Vector2(-1, 0));
                float dotProductUp = Vector2.Dot(rightStickVector, new Vector2(0, 1));
                float dotProductDown = Vector2.Dot(rightStickVector, new Vector2(0, -1));
                // The axis with the largest dot product is the nearest of the four directions; on
                // an exact diagonal tie the earlier branch wins, so right beats up and left beats
                // down.
                if (Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductRight)
                {
                    facingDirection = 1;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductLeft)
                {
                    facingDirection = 2;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductUp)
                {
                    facingDirection = 3;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductDown)
                {
                    facingDirection = 4;
                }
            }
            else if(uI.isPaused != true && leftStickVector.sqrMagnitude > 0) //if the right stick's value isn't 0, but the left stick's value is greater than 0
            {
                rotationAngle = Mathf.Atan2(leftStickVector.y, leftStickVector.x) * Mathf.Rad2Deg; //change the angle from radians to degrees
                // Unlike the aiming branch this is not scaled by shootStartLength, so moving
                // without aiming places the gun point one unit out.
                shootTransform.transform.localPosition = new Vector3(Mathf.Cos(rotationAngle * Mathf.Deg2Rad), Mathf.Sin(rotationAngle * Mathf.Deg2Rad), 0f);   
                float dotProductRight = Vector2.Dot(leftStickVector, new Vector2(1, 0));
                float dotProductLeft = Vector2.Dot(leftStickVector, new Vector2(-1, 0));
                float dotProductUp = Vector2.Dot(leftStickVector, new Vector2(0, 1));
                float dotProductDown = Vector2.Dot(leftStickVector, new Vector2(0, -1));
                if (Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductRight)
                {
                    facingDirection = 1;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductLeft)
                {
                    facingDirection = 2;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductUp)
                {
                    facingDirection = 3;
                }
                else if(Mathf.Max(dotProductRight, dotProductLeft, dotProductUp, dotProductDown) == dotProductDown)
                {
                    facingDirection = 4;
                }  
            }
            // Facing 0 means neither stick is past the dead zone, or the game is paused, so the
            // idle animation plays.
            playerMovePS.SetActive(true);
            if(facingDirection==0)
            {
                animator.Play("PlayerIdle");
                playerMovePS.transform.position = transform.position + new Vector3(0,0,0);
            }
            else if(facingDirection==1)
            {
                animator.Play("PlayerEast");
                // The move particles sit half a unit behind the player when facing east or west
                // and centred otherwise.
                playerMovePS.transform.position = transform.position + new Vector3(-.5f,0,0);
            }
            else if(facingDirection==2)
            {
                animator.Play("PlayerWest");
                playerMovePS.transform.position = transform.position + new Vector3(.5f,0,0);
            }
            else if(facingDirection==3)
            {
                animator.Play("PlayerNorth");
                playerMovePS.transform.position = transform.position + new Vector3(0,0,0);
            }
            else if(facingDirection==4)
            {
                animator.Play("PlayerSouth");
                playerMovePS.transform.position = transform.position + new Vector3(0,0,0);
            }
            // Speed grows with the square of stick tilt: a half-tilted stick (0.5, 0) gives 0.25
            // of maxMoveSpeed.
            currentMoveSpeed = maxMoveSpeed*(new Vector2(horizontalMove, verticalMove).sqrMagnitude); //use the left stick's horizontal and vertical inputs to calculate the force to be moved at
            // Zero input normalizes to a zero vector, so the player stops without a special case.
            moveDirection = new Vector2(horizontalMove, verticalMove).normalized * currentMoveSpeed; //use the left stick's horizontal and vertical inputs to set the direction of the player's movement
            // Shooting needs only a non-zero right stick after the dead-zone step, which leaves
            // the right stick untouched, so any tilt fires.
            if (uI.isPaused != true && rightStickVector.sqrMagnitude > 0 && Time.time >= nextTimeToFire) //if the right stick is being used at all (signifies shooting) and the time is passed the next time to fire
            {
                gunShotParticles.Play(); //play the gun shot particle system
                gunShotAudio.Play(); //play the gun shot SFX
                // With fireRate 4 the next shot is allowed 0.25 s later; a fireRate of 0 makes the
                // wait infinite.
                nextTimeToFire = Time.time + 1f/fireRate; //set the next time to fire to the current time plus the rate of fire (fire rate)
                Shoot(rotationAngle); //call the shoot function, and pass the angle that the user is rotating at
            }
        }
        else
        {
            playerMovePS.SetActive(false);
            moveDirection = Vector2.zero; //a dead player stops instead of sliding on with the last input
        }
    }

    private void FixedUpdate() 
    {
        // Velocity is set outright each physics step, so other forces on the body do not carry
        // over while this runs.
        rb.velocity = moveDirection; //set the rigidbody's velocity from the horizontal and vertical values
    }

    /// <summary>
    /// Zeroes each left-stick axis separately, so a slightly diagonal push snaps onto a pure axis.
    /// </summary>
    void JoystickDeadzone() 
    {
        if (Mathf.Abs(horizontalMove) < innerJoystickDeadzone) //if the horizontal input is inside the deadzone
        {
           horizontalMove = 0f; //turn off all horizontal movement
        }

        if (Mathf.Abs(verticalMove) < innerJoystickDeadzone)
        {
            verticalMove = 0f;
        }
    }

    /// <summary>
    /// Spawns the bullet shootStartLength units out along the aim and gives it one impulse of
    /// bulletForce in that direction.
    /// </summary>
    void Shoot(float shootAngle) 
    {
        Vector3 isShootFacing = new Vector3(Mathf.Cos(rotationAngle * Mathf.Deg2Rad), Mathf.Sin(rotationAngle * Mathf.Deg2Rad), 0f);
        GameObject bulletPellete = Instantiate(bulletPelletePrefab, transform.position + shootStartLength*isShootFacing, Quaternion.Euler(0, 0, shootAngle));
        bulletPellete.GetComponent<Rigidbody2D>().AddForce(isShootFacing * bulletForce, ForceMode2D.Impulse);
    }
}
