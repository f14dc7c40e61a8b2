/*
 * Keeps the camera on the object named Player each frame, offset back along z by
 * cameraZAxisDistance, while isFollowingPlayer is true.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    public float cameraZAxisDistance = 1f;
    public bool isFollowingPlayer = true;

    void Start()
    {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if(isFollowingPlayer)
        {
            // Find returns null when no object is named Player, so the camera then stays where it
            // is.
            if(player)
            {
                transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - cameraZAxisDistance);
            }
        }
        else
        {
            isFollowingPlayer = false;
        }
    }
}
