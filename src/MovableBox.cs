using UnityEngine;

public class MovableBox : MonoBehaviour
{
    public bool isMovable = true;
    public float moveSpeed = 1f;
    public AudioClip ricochetSound;
    ParticleSystem _particleSystem;
    Rigidbody2D rigidBody;
 
    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if(rigidBody.velocity.magnitude > 0)
        {
            // A force of 8 against the motion slows pushed boxes to a stop; below what one step of
            // it removes, only enough to stop the box is applied, so it does not reverse.
            rigidBody.AddForce(-rigidBody.velocity.normalized * Mathf.Min(8, rigidBody.mass * rigidBody.velocity.magnitude / Time.fixedDeltaTime));
        }
    }
}
