/*
 * Tints the sprite with hitColor for hitFlashTime seconds and plays a hit sound each time GetHit
 * is called, as PlayerHealth does on positive damage.
 */
using UnityEngine;

public class PlayerHitEffect : MonoBehaviour
{
    private float timeSinceHit;
    public Color hitColor = Color.red;

    SpriteRenderer sr;
    private float hitFlashTime = 0.1f;

    private Color basicColor;
    private AudioSource audioSource;
    public AudioClip playerHitSound;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
        sr = GetComponent<SpriteRenderer>();
        // The starting colour is captured once so each flash can restore it.
        basicColor = sr.color;
    }

    void Update()
    {
        if(timeSinceHit > 0)
        {
            timeSinceHit -= Time.deltaTime;

            // Clamping to zero lets the next frame take the else branch and restore the colour; at
            // 60 fps a 0.1 s flash tints about six frames.
            if(timeSinceHit < 0)
            {
                timeSinceHit = 0;
            }

            sr.color = hitColor;
        }
        else
        {
            sr.color = basicColor;
        }
    }

    public void GetHit()
    {
        audioSource.PlayOneShot(playerHitSound); //play the "grunt" sfx
        timeSinceHit = hitFlashTime;
    }
}
