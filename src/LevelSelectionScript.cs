/*
 * Runs the level selection menu. Level 2 and 3 buttons start locked and are unlocked, with their
 * child Image tinted white, only when LevelTransition has stored 1 under that level's PlayerPrefs
 * key. Each Go method loads a scene by name and resets timeScale to 1, because pause and win
 * screens leave it at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour
{
    public Button buttonForLevel2;
    public Button buttonForLevel3;
    void Start()
    {
        buttonForLevel2.interactable = false;
        buttonForLevel3.interactable = false;

        // GetInt returns 0 for a missing key, so a fresh install shows only level 1 open.
        if(PlayerPrefs.GetInt("Level2")==1)
        {
            buttonForLevel2.interactable = true;
            buttonForLevel2.transform.Find("Image").GetComponent<Image>().color = Color.white;
        }
        if(PlayerPrefs.GetInt("Level3")==1)
        {
            buttonForLevel3.interactable = true;
            buttonForLevel3.transform.Find("Image").GetComponent<Image>().color = Color.white;
        }
    }
    public void GoLevel1()
    {
        SceneManager.LoadScene("Level 1");
        Time.timeScale = 1f;
    }
    public void GoLevel2()
    {
        SceneManager.LoadScene("Level 2");
        Time.timeScale = 1f;
    }

    public void GoLevel3()
    {
        SceneManager.LoadScene("Level 3");
        Time.timeScale = 1f;
    }
    public void GoMainMenu()
    {
        SceneManager.LoadScene("Main Menu");
        Time.timeScale = 1f;
    }
}
