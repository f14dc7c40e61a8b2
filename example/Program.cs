// The host: registers the scenes, loads the first one and plays the game from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.Load(args.Length > 0 ? args[0] : "Main Menu");
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Host.Do(line);
        }
    }
}

/// <summary>
/// Carries out the player's commands on the running game.
/// </summary>
public static class Host
{
    static readonly HashSet<GameObject> fingersDown = new HashSet<GameObject>();

    public static void Load(string scene)
    {
        fingersDown.Clear();
        SceneManager.LoadScene(scene);
        // The first frame loads the scene and starts its scripts, the second runs their first Update.
        Engine.Frame(0);
        Engine.Frame(0);
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        try
        {
            switch (words[0])
            {
                case "click":
                    Button button = target?.GetComponent<Button>();
                    if (button != null && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    break;
                case "slide":
                    target.GetComponent<Slider>().value = Number(2);
                    Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
                    break;
                case "touch":
                    PointerEventData touch = new PointerEventData { position = new Vector2(Number(2), Number(3)) };
                    if (fingersDown.Add(target))
                    {
                        Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(touch));
                    }
                    else
                    {
                        Pointer<IDragHandler>(target, h => h.OnDrag(touch));
                    }
                    break;
                case "release":
                    fingersDown.Remove(target);
                    Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
                    break;
                case "wait":
                    for (int frame = 0; frame < Math.Round(Number(1) * 60) && !Engine.quitRequested; frame++)
                    {
                        Engine.Frame(1f / 60);
                    }
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("cannot " + line + ": " + e.Message);
        }
    }

    static void Pointer<T>(GameObject target, Action<T> send)
    {
        foreach (T handler in target.GetComponents<T>())
        {
            send(handler);
        }
    }

    /// <summary>
    /// The scene's name, each active object with what is seen of it, then the sounds heard since
    /// the last look.
    /// </summary>
    static string Show()
    {
        var text = new System.Text.StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Vector3 p = o.transform.position;
            text.Append(string.Format(CultureInfo.InvariantCulture, p.z == 0 ? "  {0} ({1:0.##}, {2:0.##})" : "  {0} ({1:0.##}, {2:0.##}, {3:0.##})", o.name, p.x, p.y, p.z));
            SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                text.Append(sr.enabled ? " sprite=" + sr.sprite?.name + " tint=" + sr.color : " hidden");
            }
            Image image = o.GetComponent<Image>();
            if (image != null)
            {
                text.Append(" image=" + image.sprite?.name + " tint=" + image.color);
            }
            Animator animator = o.GetComponent<Animator>();
            if (animator?.currentState != null)
            {
                text.Append(" anim=" + animator.currentState);
            }
            TextMeshProUGUI label = o.GetComponent<TextMeshProUGUI>();
            if (label != null)
            {
                text.Append(" text=\"" + label.text + "\"");
            }
            Slider slider = o.GetComponent<Slider>();
            if (slider != null)
            {
                text.Append(string.Format(CultureInfo.InvariantCulture, " value={0:0.###}", slider.value));
            }
            Button button = o.GetComponent<Button>();
            if (button != null)
            {
                text.Append(button.interactable ? " button" : " button(locked)");
            }
            if (o.GetComponent<ParticleSystem>()?.isPlaying == true)
            {
                text.Append(" particles");
            }
            text.Append('\n');
        }
        text.Append("sounds: " + string.Join(", ", Engine.soundsPlayed) + "\n");
        Engine.soundsPlayed.Clear();
        return text.ToString();
    }
}
