/*
 * Plays the levels with scripted touches on the on-screen sticks and reads back the player's
 * position, animator state, health bar sprite, checkpoints and pause state. Touches are in screen
 * pixels. The fixed left stick is centred at (150, 150) with a radius of 50, so a 25-pixel offset
 * reads 0.5. The player starts at (5, 5) and moves at 4 times the squared tilt. Position checks
 * allow a frame or two of slack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void LeftStickMovesAtSquaredTiltWithFacingParticlesAndCamera()
    {
        // Half tilt: 4 x 0.5 squared is one unit a second.
        Play.From("Level 1", "wait 0.1", "touch LeftStick 175 150", "wait 1");
        Vector3 at = Play.Find("Player").transform.position;
        // One unit a second for one second takes x from 5 to about 6.
        Assert.InRange(at.x, 5.9f, 6.05f);
        Assert.Equal("PlayerEast", Play.Get<Animator>("Player").currentState);
        // The movement particles trail half a unit behind the player's x, and the camera follows x
        // exactly.
        Assert.Equal(at.x - 0.5f, Play.Find("PlayerMovePS").transform.position.x, 3);
        Assert.Equal(at.x, Play.Find("Main Camera").transform.position.x, 3);
    }

    [Fact]
    public void DeadZoneCutsEachAxisOnItsOwn()
    {
        // (0.8, 0.06): the small axis is cut, the speed is 4 x 0.64.
        Play.From("Level 1", "wait 0.1", "touch LeftStick 190 153", "wait 1");
        Vector3 at = Play.Find("Player").transform.position;
        Assert.Equal(5f, at.y, 4);
        // 40 pixels over a radius of 50 is 0.8, which moves the player from 5 to about 7.56.
        Assert.InRange(at.x, 7.45f, 7.57f);
        Play.Do("touch LeftStick 153 153", "wait 0.5");
        // A 3-pixel offset is 0.06 on each axis and falls inside the dead zone, so the player
        // moves less than 0.06 units and turns idle.
        Assert.Equal(at.x, Play.Find("Player").transform.position.x, 0.06f);
        Assert.Equal("PlayerIdle", Play.Get<Animator>("Player").currentState);
    }

    [Fact]
    public void RightStickFacesAndFiresAlongTheAimAtTheFireRate()
    {
        Play.From("Level 1", "wait 0.1", "touch RightStick 650 200", "wait 0.02");
        Assert.Equal("PlayerNorth", Play.Get<Animator>("Player").currentState);
        // Aiming up places the gun 0.75 above the player, so the bullet spawns at y 5.75 and flies
        // at 10 units a second.
        Assert.Equal(0.75f, Play.Find("Gun").transform.localPosition.y, 3);
        GameObject bullet = Play.Find("Bullet");
        Assert.Equal(5.75f, bullet.transform.position.y, 3);
        Assert.Equal(10f, bullet.GetComponent<Rigidbody2D>().velocity.y, 3);
        Play.Do("wait 1");
        // Four or five gunshots in one second bound the fire rate.
        Assert.InRange(Play.Heard("Gunshot"), 4, 5);
    }

    [Fact]
    public void DamageStepsTheBarFlashesAndGruntsAndAPickupHeals()
    {
        Play.From("Level 1", "wait 0.1");
        PlayerHealth health = Play.Get<PlayerHealth>("Player");
        health.TakeEnemyDamage(25);
        Play.Do("wait 0.02");
        // 25 damage leaves 75 of 100, which already shows Health4, and the player flashes red.
        Assert.Equal("Health4", Play.Get<UnityEngine.UI.Image>("HealthBar").sprite.name);
        Assert.Equal(Color.red, Play.Get<SpriteRenderer>("Player").color);
        Assert.Equal(1, Play.Heard("Grunt"));
        Play.Do("touch LeftStick 150 200", "wait 1");
        // Walking up over the pickup raises health from 75 to 85, so a pickup heals 10, and the
        // flash has faded back to white.
        Assert.Equal(85f, health.currentHealth);
        Assert.Equal(Color.white, Play.Get<SpriteRenderer>("Player").color);
        Assert.True(Play.Get<ParticleSystem>("HealthPickupPS").isPlaying);
        Assert.Null(Play.Find("HealthPickup"));
    }

    [Fact]
    public void BarStepsDownByFifthsAndHealingStopsAtTheMaximum()
    {
        Play.From("Level 1", "wait 0.1");
        PlayerHealth health = Play.Get<PlayerHealth>("Player");
        foreach (string step in new[] { "Health4", "Health3", "Health2", "Health1" })
        {
            // Each 20 damage takes one fifth, so 80, 60, 40 and 20 show Health4 down to Health1.
            health.TakeEnemyDamage(20);
            Play.Do("wait 0.02");
            Assert.Equal(step, Play.Get<UnityEngine.UI.Image>("HealthBar").sprite.name);
        }
        // Negative damage heals. −200 from 20 would give 220, but health stops at 100.
        health.TakeEnemyDamage(-200);
        Assert.Equal(100f, health.currentHealth);
        Play.Do("wait 0.02");
        Assert.Equal("Health5", Play.Get<UnityEngine.UI.Image>("HealthBar").sprite.name);
    }

    [Fact]
    public void DeathShowsTheLoseScreenThenRespawnsAtTheFurthestCheckpoint()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 40, 5);
        Play.Do("wait 0.1");
        // Reaching x 40 marks Checkpoint2 as reached and plays its sound once.
        Assert.Equal("CheckpointReached", Play.Get<SpriteRenderer>("Checkpoint2").sprite.name);
        Assert.Equal(1, Play.Heard("Checkpoint"));
        // Dying with the left stick held: the body stops where it fell.
        Play.Do("touch LeftStick 200 150", "wait 0.1");
        Play.Get<PlayerHealth>("Player").TakeEnemyDamage(100);
        Play.Do("wait 0.1");
        float fellAt = Play.Find("Player").transform.position.x;
        Assert.False(Play.Get<SpriteRenderer>("Player").enabled);
        Assert.NotNull(Play.Find("DeathParticles"));
        Play.Do("wait 1");
        // The lose screen appears within about 1.1 seconds of death.
        Assert.NotNull(Play.Find("LoseScreen"));
        Assert.Equal(fellAt, Play.Find("Player").transform.position.x, 3);
        Play.Do("release LeftStick", "wait 1.2");
        Assert.Null(Play.Find("LoseScreen"));
        // 1.2 seconds after release, the player is back at the checkpoint's x 40, visible and at
        // full health.
        Assert.Equal(40f, Play.Find("Player").transform.position.x, 3);
        Assert.Equal(100f, Play.Get<PlayerHealth>("Player").currentHealth);
        Assert.True(Play.Get<SpriteRenderer>("Player").enabled);
    }

    [Fact]
    public void CheckpointsOnlyMoveForwardAndSoundOnce()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 40, 5);
        Play.Do("wait 0.1");
        Play.Put("Player", 20, 5);
        Play.Do("wait 0.1");
        Play.Put("Player", 40, 5);
        Play.Do("wait 0.1");
        // Three visits sound only twice, and going back to x 20 leaves the respawn point at
        // Checkpoint2.
        Assert.Equal(2, Play.Heard("Checkpoint"));
        Assert.Equal(Play.Find("Checkpoint2").transform, Play.Get<PlayerRespawn>("RespawnPlayer").respawnPoint);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheSticksUntilResumed()
    {
        Play.From("Level 1", "wait 0.1", "click Pause", "wait 0.1");
        // Pausing sets the time scale to zero and removes the sticks, and resuming restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Find("PauseScreen"));
        Assert.Null(Play.Find("LeftStick"));
        Play.Do("click Resume", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Play.Find("LeftStick"));
        Assert.Null(Play.Find("PauseScreen"));
        Play.Do("touch LeftStick 200 150", "wait 0.5", "click Pause", "click Restart", "wait 0.1");
        // Restart puts the player back at x 5 after half a second of walking.
        Assert.Equal(5f, Play.Find("Player").transform.position.x);
        Play.Do("click Pause", "click MainMenu", "wait 0.1");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DeadZoneSliderSetsShowsAndKeepsTheDeadZone()
    {
        Play.From("Level 1", "wait 0.1", "click Pause", "slide DeadZone 0.1");
        // The label shows two decimals with no leading zero.
        Assert.Equal(".10", Play.Get<TMPro.TextMeshProUGUI>("DeadZoneText").text);
        Play.Do("slide DeadZone 0.3");
        Assert.Equal(0.3f, Play.Get<PlayerController>("Player").innerJoystickDeadzone);
        Play.Do("click Restart", "wait 0.1");
        // The dead zone keeps its value across a restart.
        Assert.Equal(0.3f, Play.Get<PlayerController>("Player").innerJoystickDeadzone);
    }

    [Fact]
    public void ExitUnlocksAndOpensTheNextLevelAndTheLastOneWins()
    {
        Play.From("LevelSelection", "wait 0.1", "click Level1", "wait 0.1");
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        // Each level's exit is at x 57. Reaching it sets the next level's key to 1 and loads that
        // level.
        Play.Put("Player", 57, 5);
        Play.Do("wait 0.1");
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Play.Put("Player", 57, 5);
        Play.Do("wait 0.1", "click Pause", "click MainMenu", "wait 0.1", "click Play", "wait 0.1");
        Assert.True(Play.Get<UnityEngine.UI.Button>("Level3").interactable);
        Play.Do("click Level3", "wait 0.1");
        Play.Put("Player", 57, 5);
        Play.Do("wait 0.1");
        // The exit of Level 3 shows the win screen and stops time instead of loading a level.
        Assert.NotNull(Play.Find("WinScreen"));
        Assert.Equal(0f, Time.timeScale);
    }
}

public class StickTests
{
    [Fact]
    public void FixedStickReadsTheOffsetOverTheRadiusClampedAndZeroOnRelease()
    {
        Play.From("Level 1", "wait 0.1", "touch LeftStick 175 150");
        Joystick stick = Play.Get<Joystick>("LeftStick");
        Assert.Equal(0.5f, stick.Horizontal, 3);
        Play.Do("touch LeftStick 150 300");
        // A 150-pixel offset upward is clamped to 1, and release returns the reading to exactly
        // zero.
        Assert.Equal(0f, stick.Horizontal, 3);
        Assert.Equal(1f, stick.Vertical, 3);
        Play.Do("release LeftStick");
        Assert.Equal(0f, stick.Vertical);
    }

    [Fact]
    public void FloatingAndDynamicSticksAppearUnderTheFingerAndHideOnRelease()
    {
        Play.From("Level 2", "wait 0.1");
        Assert.Null(Play.Find("LeftStickBackground"));
        Play.Do("touch LeftStick 300 200", "touch LeftStick 375 200");
        // The floating stick in Level 2 appears where the finger first lands, at x 300, and a
        // 75-pixel drag reads as a clamped 1.
        Assert.Equal(300f, Play.Find("LeftStickBackground").transform.position.x, 3);
        Assert.Equal(1f, Play.Get<Joystick>("LeftStick").Horizontal, 3);
        Play.Do("release LeftStick");
        Assert.Null(Play.Find("LeftStickBackground"));

        // Dynamic: 75 pixels out on a radius of 50 is 1.5, so the stick follows by 25.
        Play.From("Level 3", "wait 0.1", "touch LeftStick 300 200", "touch LeftStick 375 200");
        Assert.Equal(325f, Play.Find("LeftStickBackground").transform.position.x, 3);
        Play.Do("release LeftStick");
        Assert.Null(Play.Find("LeftStickBackground"));
    }

    [Fact]
    public void VariableStickDrivesTheBody()
    {
        Play.From("Joystick Example", "wait 0.1", "touch Joystick 150 200", "wait 1");
        // Pushing the stick in the sample scene moves the body 2 to 3 units along z in one second.
        Assert.InRange(Play.Find("Body").transform.position.z, 2f, 3f);
    }
}
