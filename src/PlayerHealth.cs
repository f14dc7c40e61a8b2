using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds health, swaps the stepped bar sprite, and runs death: a one-second delay, then the lose
/// screen, then respawn once the respawn timer runs out.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public UIManager uI;
    private PlayerHitEffect playerHitEffect;
    public PlayerRespawn respawn;
    [Space]
    [Header("Health Values")]
    public float maxPlayerHealth = 100f;

    [Space]
    [Header("UI Health Bar Sprites")]
    public Image healthBarSpriteRender;
    public Sprite sprite5;
    public Sprite sprite4;
    public Sprite sprite3;
    public Sprite sprite2;
    public Sprite sprite1;
    public Sprite sprite0; //Dead

    public float currentHealth;
    private float deathTimer = 1f;

    [Space]
    [Header("Death Info")]
    public bool isDead = false;
    public GameObject deathParticles;
    public GameObject loseScreen;
    public bool hasCompletelyDied = false;

    void Start()
    {
        currentHealth = maxPlayerHealth; //on start, set our current health to the max health
        uI = FindObjectOfType<UIManager>();

        gameObject.TryGetComponent(out playerHitEffect);
    }

    void Update() //here is the UI health change section
    {
        // These checks run in order and the lowest matching threshold wins; health between 80 and
        // max, such as 90, keeps whatever sprite was set last.
        if(currentHealth == maxPlayerHealth)//if the player's health is at its max
        {
            healthBarSpriteRender.sprite = sprite5; //set the sprite to the 5 bars filled sprite
        }

        if(currentHealth <= 80f)//if the player's health is below 80, but not touching zero
        {
            healthBarSpriteRender.sprite = sprite4; //set the sprite to 4 bars filled
        }

        if(currentHealth <= 60f)//if the player's health is below 60, but not touching zero
        {
            healthBarSpriteRender.sprite = sprite3; //set the sprite to 3 bars filled
        }

        if(currentHealth <= 40f)//if the player's health is below 40, but not touching zero
        {
            healthBarSpriteRender.sprite = sprite2; //set the sprite to 2 bars filled
        }

        if(currentHealth <= 20f)//if the player's health is below 20, but not touching zero
        {
            healthBarSpriteRender.sprite = sprite1; //set the sprite to 1 bar filled
        }

        /*Start of the death stuff*/
        if(isDead == true) //if the player is confirmed dead
        {
            healthBarSpriteRender.sprite = sprite0; //set the sprite to death UI Sprite
            // deathTimer is reset to 1 only on respawn, so the lose screen waits one second after
            // each death.
            deathTimer -= Time.deltaTime;
            uI.pauseButton.SetActive(false);
            if(deathTimer <= 0)
            {
                EnableLoserUI(); // Turn on the slayed UI
                hasCompletelyDied = true;
            }
        }

        if(hasCompletelyDied == true)
        {
            // respawnTimer is counted down here but never reset in this class, so the next death's
            // wait depends on RespawnPlayer.
            respawn.respawnTimer -= Time.deltaTime;
            if(respawn.respawnTimer <= 0)
            {
                Debug.Log("This is true");
                DisableLoserUI();
                respawn.RespawnPlayer(gameObject.transform);
                Debug.Log("This is happening in player health");
                SpriteRenderer sr = GetComponent<SpriteRenderer>();
                if(sr != null) //make sure the renderer isn't null (not found)
                {
                    sr.enabled = true; //turn the player back on after the respawn timer is up
                }
                // hasCompletelyDied stays true after respawn, so the respawn countdown and respawn
                // call keep running on later frames.
                isDead = false;
                deathTimer = 1;
            }
        }
    }

    public bool IsPlayerAlive() //basic public function that can get called by other scripts
    {
        return currentHealth > 0; //if currentHealth's status is greater than 0, the player is alive
    }

    public void TakeEnemyDamage(int amount) //used to get the amount of damage the enemy did
    {
        // A negative amount heals; the clamp below keeps health at or under maxPlayerHealth.
        currentHealth -= amount; //subtract the incoming damage amount from current health

        if(currentHealth > maxPlayerHealth) //if the player's health somehow becomes larger than the max player health
        {
            currentHealth = maxPlayerHealth; //set the player's health back to its max value
        }

        // The flash and sound only play for real damage, not for healing.
        if(playerHitEffect && amount>0)
        {
            playerHitEffect.GetHit();
        }

        if(!IsPlayerAlive()) //if the player is not alive...
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if(sr != null) //make sure the renderer isn't null (not found)
            {
                sr.enabled = false; //turn the player off when they are dead
            }
            deathParticles.SetActive(true);
            isDead = true;
        }
        else
        {
            deathParticles.SetActive(false);
        }
    }
    void EnableLoserUI()
    {
        loseScreen.SetActive(true);
    }
    void DisableLoserUI()
    {
        loseScreen.SetActive(false);
        // Undoes any timeScale of zero left from pausing before the player respawns.
        Time.timeScale = 1;
        uI.pauseButton.SetActive(true);
    }
}
