/*
 * Moves the player or a box onto Level 1's plates, switches and spawners, then checks door
 * heights, spawner removal and enemy counts. Doors travel between y 5 and y 8 over about two
 * seconds. A spawner is removed once it has fired, so it fires only once.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void PressurePlateSlidesItsDoorOutWhileHeldAndFiresItsSpawnerOnce()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 34, 5);
        Play.Do("wait 2");
        Assert.Equal(8f, Play.Find("PlateDoor").transform.position.y, 3);
        Assert.Equal(1, Play.Heard("SwitchOn"));
        Assert.Null(Play.Find("PlateSpawner"));
        Assert.Equal(2, Play.Count("Enemy"));
        Play.Put("Player", 32, 5);
        Play.Do("wait 2");
        // Stepping off to x 32 lets the door return to y 5.
        Assert.Equal(5f, Play.Find("PlateDoor").transform.position.y, 3);
        Play.Put("MovableBox", 34, 5);
        Play.Do("wait 2");
        Assert.Equal(8f, Play.Find("PlateDoor").transform.position.y, 3);
        // A box on the plate holds the door open just as the player does, and the removed spawner
        // adds no third enemy.
        Assert.Equal(2, Play.Count("Enemy"));
    }

    [Fact]
    public void RicochetOnlyBulletSwitchIgnoresAPlainHitAndFlipsOnARicochet()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 43, 9);
        Play.Shoot(50, 0);
        Play.Do("wait 0.5");
        // The direct shot from (43, 9) leaves the switch unflipped. Only the shot sent up from
        // (46, 6) flips it.
        Assert.False(Play.Get<Animator>("BulletSwitch").GetBool("isFlipped"));
        Play.Put("Player", 46, 6);
        Play.Shoot(0, 50);
        Play.Do("wait 0.9");
        Assert.True(Play.Get<Animator>("BulletSwitch").GetBool("isFlipped"));
        Assert.Equal(1, Play.Heard("SwitchOn"));
        Assert.Null(Play.Find("SwitchSpawner"));
        Play.Do("wait 2");
        Assert.Equal(8f, Play.Find("SwitchDoor").transform.position.y, 1);
    }

    [Fact]
    public void SpawnerSpawnsAtItsOffsetWithTheEffectOnThePlayersEntry()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 53, 5);
        Play.Do("wait 0.05");
        Assert.Null(Play.Find("PlayerSpawner"));
        GameObject spawned = Play.Last("Enemy");
        // Entering at x 53 fires the spawner at once, and the enemy appears at y 8 with its child
        // effect playing.
        Assert.Equal(8f, spawned.transform.position.y, 1);
        Assert.True(spawned.transform.Find("SpwanParticleEffect").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ShotBoxSlidesToAStopAndSetsOffTheSpawnerThatIgnoresThePlayer()
    {
        Play.From("Level 1", "wait 0.1");
        Play.Put("Player", 17, 5);
        Play.Do("wait 0.1");
        // The player standing at x 17 does not set off this spawner.
        Assert.NotNull(Play.Find("BoxSpawner"));
        Play.Put("Player", 5, 5);
        Play.Shoot(50, 0);
        Play.Do("wait 2");
        float x = Play.Find("MovableBox").transform.position.x;
        Assert.InRange(x, 15.5f, 17f);
        Assert.Null(Play.Find("BoxSpawner"));
        Play.Do("wait 1");
        // The shot box slides to between 15.5 and 17, fires the spawner and then moves less than
        // 0.01 units in the next second.
        Assert.Equal(x, Play.Find("MovableBox").transform.position.x, 0.01f);
    }
}
