using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh at a scene and plays typed commands, as the start does.
/// </summary>
public static class Play
{
    static bool registered;

    public static void From(string scene, params string[] commands)
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.quitRequested = false;
        Host.Load(scene);
        Engine.soundsPlayed.Clear();
        Do(commands);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Do(command);
        }
    }

    /// <summary>
    /// One shot along the right stick's offset (DX, DY) from its centre.
    /// </summary>
    public static void Shoot(int dx, int dy)
    {
        Do("touch RightStick " + (650 + dx) + " " + (150 + dy), "wait 0.02", "release RightStick");
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Moves an object to a place, as if it had got there.
    /// </summary>
    public static void Put(string name, float x, float y)
    {
        Find(name).transform.position = new Vector3(x, y, 0);
    }

    /// <summary>
    /// How often a sound was played since the scene was started.
    /// </summary>
    public static int Heard(string sound)
    {
        return Engine.soundsPlayed.Count(s => s == sound);
    }

    /// <summary>
    /// The newest active object of that name, such as a spawned enemy.
    /// </summary>
    public static GameObject Last(string name)
    {
        return Engine.objects.Last(o => o.name == name && o.activeInHierarchy);
    }

    public static int Count(string name)
    {
        return Engine.objects.Count(o => o.name == name && o.activeInHierarchy);
    }
}
