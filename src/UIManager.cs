/*
 * Runs the in-game menus. Pausing sets isPaused, which PlayerController reads to hide the
 * joysticks and stop aiming and shooting, and freezes time; unpausing and every scene change put
 * timeScale back to 1. The dead-zone slider sets PlayerController's innerJoystickDeadzone and is
 * saved under the DeadZone key, which Start reads back into the slider. PlayerHealth also hides
 * and shows pauseButton around death and respawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    [Header("Pause UI")]
    public GameObject pauseScreen;
    public GameObject pauseButton;
    [SerializeField] private float defaultLeftStickValue = 0.1f;
    public bool isPaused;

    [Space]
    [Header("Player Dead zone")]
    public PlayerController leftStickDeadzone;
    public Slider deadZoneSlider;
    public TextMeshProUGUI deadZoneText;

    void Start()
    {
        leftStickDeadzone.innerJoystickDeadzone = defaultLeftStickValue;
        // A missing DeadZone key reads the default dead zone.
        deadZoneSlider.value = PlayerPrefs.GetFloat("DeadZone", defaultLeftStickValue);
        deadZoneText.text = deadZoneSlider.value.ToString();
        // The #.00 format keeps two decimals and drops a leading zero, so 0.1 shows as .10.
        deadZoneText.text = string.Format("{0:#.00}", deadZoneSlider.value);
    }

    public void PlayGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("LevelSelection");
    }
    public void EnablePauseMenu()
    {
        isPaused = true;
        // Update still runs at timeScale 0, so PlayerController checks isPaused itself.
        Time.timeScale = 0f;
        pauseScreen.SetActive(true);
        pauseButton.SetActive(false);
    }

    public void DisablePauseMenu()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pauseScreen.SetActive(false);
        pauseButton.SetActive(true);
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
        Time.timeScale = 1;
    }

    public void DeadZoneAdjust(float newDeadZone)
    {
        // Takes effect on PlayerController's next Update, where any stick axis below this value is
        // zeroed.
        leftStickDeadzone.innerJoystickDeadzone = newDeadZone;
        deadZoneText.text = deadZoneSlider.value.ToString();
        deadZoneText.text = string.Format("{0:#.00}", deadZoneSlider.value);
        PlayerPrefs.SetFloat("DeadZone", deadZoneSlider.value);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
