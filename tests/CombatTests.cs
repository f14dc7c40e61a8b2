/*
 * Each test loads a scene through Play.From, adds objects with Scenes, advances time with scripted
 * waits and then checks counts, positions, sprites and the tallies from Play.Heard. The waits are
 * part of what each test pins down, such as a bullet's one-second life, the quarter-second crack
 * steps or the turret cooldown. A test shares only the running scene across its steps, so the
 * order in which objects are added and time advances decides the result.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void PlayerBulletsHurtEnemiesAndAreRemoved()
    {
        Play.From("Level 1", "wait 0.1");
        // isPatrol is cleared so the target stays at x 9, in the path of the shot to the right.
        Scenes.Enemy("Target", 9, 5).isPatrol = false;
        Play.Shoot(50, 0);
        Play.Do("wait 0.3");
        Assert.Equal(1, Play.Heard("EnemyHit"));
        // One hit both counts as EnemyHit and removes the bullet, so none is left after 0.3
        // seconds.
        Assert.Equal(0, Play.Count("Bullet"));
    }

    [Fact]
    public void PlayerBulletsStopAtWallsAndDoorsOrFadeAfterASecond()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Door("Gate", 8, 5);
        // Within half a second, the shot to the left ends at the level wall and the shot to the
        // right ends at the door placed at x 8.
        Play.Shoot(-50, 0);
        Play.Shoot(50, 0);
        Play.Do("wait 0.5");
        Assert.Equal(0, Play.Count("Bullet"));
        Play.Shoot(0, 50);
        // A shot upward meets nothing. It is still there at 0.85 seconds and gone by 1.05, which
        // brackets a lifetime of about one second.
        Play.Do("wait 0.85");
        Assert.Equal(1, Play.Count("Bullet"));
        Play.Do("wait 0.2");
        Assert.Equal(0, Play.Count("Bullet"));
    }

    [Fact]
    public void RicochetsTurnBackAndOnlyThenHurtTurrets()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Box("Mirror", 8, 5, false);
        Scenes.Turret("Gate", 2, 5, new Vector2(-1, 0), false);
        // A direct shot to the left reaches the turret at x 2 without a TurretHit, so a plain
        // player bullet does not hurt turrets.
        Play.Shoot(-50, 0);
        Play.Do("wait 0.5");
        Assert.Equal(0, Play.Heard("TurretHit"));
        Play.Shoot(50, 0);
        Play.Do("wait 0.2");
        GameObject bullet = Play.Find("Bullet");
        // After bouncing off the fixed box at x 8, the bullet moves left at more than 9 units a
        // second, near its full speed of 10, and takes the Ricochet material.
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < -9);
        Assert.Equal("Ricochet", bullet.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal(1, Play.Heard("Ricochet"));
        Play.Do("wait 0.6");
        Assert.Equal(1, Play.Heard("TurretHit"));
    }

    [Fact]
    public void DestructibleWallCracksInStepsThenCrumblesAndGoes()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.DestructibleWall("Crate", 8, 5);
        SpriteRenderer look = Play.Get<SpriteRenderer>("Crate");
        // Holding the right stick keeps firing into the wall at x 8, so each 0.25-second wait adds
        // hits and moves the sprite on one step.
        Play.Do("touch RightStick 700 150", "wait 0.2");
        Assert.Equal("WallCracked", look.sprite.name);
        Play.Do("wait 0.25");
        Assert.Equal("WallBroken", look.sprite.name);
        Play.Do("wait 0.25");
        Assert.Equal("WallCrumbling", look.sprite.name);
        Play.Do("wait 0.25", "release RightStick");
        Assert.False(look.enabled);
        // The sprite hides while the child particle system plays, and the object is removed about
        // a second later.
        Assert.True(Play.Find("Crate").GetComponentInChildren<ParticleSystem>().isPlaying);
        Play.Do("wait 1.1");
        Assert.Null(Play.Find("Crate"));
    }

    [Fact]
    public void EnemyPatrolsSeesThePlayerChasesAndShoots()
    {
        Play.From("Level 1", "wait 1");
        Assert.InRange(Play.Find("Enemy").transform.position.y, 10.5f, 11.5f);
        Play.Put("Player", 36, 12);
        Play.Do("wait 2");
        Assert.Equal(1, Play.Heard("EnemyDetection"));
        // Once it has seen the player at (36, 12), the enemy closes to x 31–32 and fires exactly
        // once in two seconds.
        Assert.InRange(Play.Find("Enemy").transform.position.x, 31f, 32f);
        Assert.Equal(1, Play.Heard("EnemyShoot"));
    }

    [Fact]
    public void EnemyDoesNotSeeThePlayerBehindAWall()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Wall("Cover", 33, 12, 1, 6);
        Play.Put("Player", 36, 12);
        Play.Do("wait 1");
        Assert.Equal(0, Play.Heard("EnemyDetection"));
        // The wall at x 33 blocks the line of sight, so the enemy neither detects the player nor
        // leaves x 30.
        Assert.Equal(30f, Play.Find("Enemy").transform.position.x);
    }

    [Fact]
    public void EnemyFlashesWhenHitDiesWithDebrisAndSometimesDropsHealth()
    {
        Play.From("Level 1", "wait 0.1");
        int pickups = Play.Count("HealthPickup");
        // A drop is random, so twelve kills are made, and the last check fails only if every kill
        // or no kill drops a pickup.
        for (int i = 0; i < 12; i++)
        {
            Enemy enemy = Scenes.Enemy("Target", 5, 16);
            Play.Do("wait 0.02");
            enemy.GetDamage(50);
            Play.Do("wait 0.05");
            Assert.Equal(Color.red, enemy.GetComponent<SpriteRenderer>().color);
            enemy.GetDamage(50);
            Play.Do("wait 0.05");
            Assert.False(enemy.GetComponent<SpriteRenderer>().enabled);
            Assert.True(enemy.transform.Find("DebrisParticleSystem").GetComponent<ParticleSystem>().isPlaying);
        }
        Play.Do("wait 0.6");
        Assert.Equal(0, Play.Count("Target"));
        Assert.InRange(Play.Count("HealthPickup") - pickups, 1, 11);
    }

    [Fact]
    public void EnemyIsPushedOffAWall()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Enemy("Pushed", 0.9f, 18).isPatrol = false;
        Play.Do("wait 0.1");
        // An enemy placed at x 0.9, against the wall, is pushed out past 0.95 within 0.1 seconds.
        Assert.True(Play.Find("Pushed").transform.position.x > 0.95f);
    }

    [Fact]
    public void EnemyBulletsPassTheirShooterHurtThePlayerAndOtherEnemies()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Enemy("Shooter", 9, 5).isPatrol = false;
        Play.Do("wait 2.6");
        Assert.Equal(1, Play.Heard("EnemyShoot"));
        Assert.Equal(0, Play.Heard("EnemyHit"));
        // The shooter's one bullet passes through the shooter without an EnemyHit and takes 10 of
        // the player's 100 health.
        Assert.Equal(90f, Play.Get<PlayerHealth>("Player").currentHealth);
        // This turret fires left toward the shooter at x 9, so its hit shows that enemy bullets
        // hurt other enemies.
        Scenes.Turret("Behind", 13, 5, new Vector2(-1, 0), false);
        Play.Do("wait 1.2");
        Assert.True(Play.Heard("EnemyHit") >= 1);
    }

    [Fact]
    public void EnemyBulletsRicochetOffFixedBoxesIntoTurretsAndStopAtMovableOnes()
    {
        Play.From("Level 1", "wait 0.1");
        Scenes.Turret("Loop", 9, 15, new Vector2(1, 0), false);
        Scenes.Box("Mirror", 13, 15, false);
        Scenes.Turret("Blocked", 9, 18, new Vector2(1, 0), false);
        Scenes.Box("Crate", 13, 18, true);
        Play.Do("wait 1.5");
        // The turret at y 15 fires into the fixed box at x 13, and the ricochet comes back to hit
        // it.
        Assert.True(Play.Heard("TurretHit") >= 1);
        // The movable crate at y 18 stops the shot. The turret stays white, the crate stays at x
        // 13 and no enemy bullet is found beyond it.
        Assert.Equal(Color.white, Play.Get<SpriteRenderer>("Blocked").color);
        Assert.Equal(13f, Play.Find("Crate").transform.position.x);
        Assert.DoesNotContain(Engine.objects, o => o.name == "EnemyBullet" && o.transform.position.x > 13 && o.transform.position.x < 20);
    }

    [Fact]
    public void TurretsFireOnACooldownTheSuperOneAimsInRangeAndTheyBreak()
    {
        Play.From("Level 1", "wait 1.1");
        Assert.Equal(2, Play.Heard("TurretShoot"));
        Assert.Equal(-1f, Play.Last("EnemyBullet").GetComponent<EnemyBullet>().direction.y, 3);
        Play.Put("Player", 38, 14);
        Play.Do("wait 1");
        Assert.Equal(6, Play.Heard("TurretShoot"));
        // With the player at (38, 14), the shot tally rises from two to six in one second, and the
        // super turret turns to 160–170 degrees.
        Assert.InRange(Play.Find("SuperTurret").transform.rotation.eulerAngles.z, 160f, 170f);
        Turret turret = Play.Get<Turret>("Turret");
        // Two hits of 50 destroy a turret, and only the first flashes it red.
        turret.GetDamage(50);
        Play.Do("wait 0.05");
        Assert.Equal(Color.red, turret.GetComponent<SpriteRenderer>().color);
        turret.GetDamage(50);
        Play.Do("wait 0.02");
        Assert.False(turret.GetComponent<SpriteRenderer>().enabled);
        Play.Do("wait 0.6");
        Assert.Null(Play.Find("Turret"));
    }
}
