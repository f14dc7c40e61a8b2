/*
 * Acts as a level exit trigger. When a Player-tagged collider enters, levels 1 and 2 save the next
 * level's unlock flag and load that level, while level 3 shows the win screen and freezes time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTransition : MonoBehaviour
{
    public int level = 1;
    public GameObject winScreen;
    // Start is called before the first frame update
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            if(level == 1)
            {
                PlayerPrefs.SetInt("Level2",1);
                // Saving before the load writes the flag to disk, so the unlock survives quitting
                // the game.
                PlayerPrefs.Save();
                SceneManager.LoadScene("Level 2");
                return;
            }
            else if(level == 2)
            {
                PlayerPrefs.SetInt("Level3",1);
                PlayerPrefs.Save();
                SceneManager.LoadScene("Level 3");
                return;
            }
            else if(level == 3)
            {
               winScreen.SetActive(true);
               // Timescale 0 halts physics and deltaTime timers until a menu button sets it back
               // to 1.
               Time.timeScale = 0;
            }
        }
    }
}
