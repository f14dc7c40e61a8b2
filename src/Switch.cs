/*
 * Works as a pressure plate. While a box or the player stays on it, state is 1 and Update slides
 * the door toward its open position; when one leaves, state drops to 0 and the door slides back.
 * disMoved records how far the door is along its path. The first press also triggers a linked
 * enemy spawner once.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public GameObject door;
    public float distance;
    public Vector3 direction;
    public float speed;
    private int state;
    private float disMoved;
    private Vector3 state0Pos;
    private Vector3 state1Pos;
    private float moveTime;
    public AudioClip switchOn;
    public GameObject enemySpawner;


    // Start is called before the first frame update
    void Start()
    {
        state0Pos = door.transform.position;
        // Normalising direction makes the open position lie exactly distance away, whatever
        // direction's length.
        state1Pos = door.transform.position + (direction.normalized * distance);
        moveTime = distance / speed;
        disMoved = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            if (disMoved > 0)
            {
                // The door moves speed units per second: with speed 4 and distance 2, opening
                // takes about half a second.
                door.transform.position -= direction.normalized * Time.deltaTime * speed;
                disMoved -= Time.deltaTime * speed;
                // Snaps to the end point once within 0.1 units, so frame-sized steps don't
                // overshoot.
                if (Vector3.Distance(door.transform.position, state0Pos) < 0.1f)
                {
                    disMoved = 0f;
                    door.transform.position = state0Pos;
                }
            }
        }
        else if (state == 1)
        {
            if (disMoved < distance)
            {
                door.transform.position += direction.normalized * Time.deltaTime * speed;
                disMoved += Time.deltaTime * speed;
                if (Vector3.Distance(door.transform.position, state1Pos) < 0.1f)
                {
                    disMoved = distance;
                    door.transform.position = state1Pos;
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Boxes") || collision.gameObject.CompareTag("Player"))
        {
            if (enemySpawner)
            {
                enemySpawner.GetComponent<EnemySpawner>().TriggerSpawn();
                // Clearing the reference makes the spawner fire only once.
                enemySpawner = null;
            }
            // The sound plays only when the switch goes from 0 to 1, not on every stay callback.
            if (state == 0)
            {
                AudioSource.PlayClipAtPoint(switchOn, transform.position, 2f);
            }
            state = 1;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Boxes") || collision.gameObject.CompareTag("Player"))
        {
            state = 0;
        }
    }


}
