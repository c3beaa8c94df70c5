using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the frames, turns typed commands into the input, clicks and contacts that
/// the engine would deliver, and prints what the screen would show.
/// </summary>
public static class Host
{
    /// <summary>The begin and end drag events that a scene wires to an object, by its name.</summary>
    public static readonly Dictionary<string, (Action begin, Action end)> drags = new Dictionary<string, (Action, Action)>();

    public static void Boot()
    {
        EngineLoop.Reset();
        Application.quitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene("StartGame");
        Frames(2);
    }

    /// <summary>The object of that name in the loaded scenes, active or not.</summary>
    public static GameObject Find(string name) => EngineLoop.AllObjects().FirstOrDefault(o => o.name == name);

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Frame();
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); break;
                case "key": Input.Press(w[1]); EngineLoop.Frame(); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "touch": Input.SetTouch(w[1] == "off" ? (Vector2?)null : new Vector2(Number(w[1]), Number(w[2]))); break;
                case "click": Click(w[1]); break;
                case "drag": Drag(w[1], Number(w[2])); break;
                case "slider": Active(w[1]).GetComponent<Slider>().value = Number(w[2]); break;
                case "toggle": Active(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; break;
                case "collide": Contact(w[1], w[2], false); break;
                case "trigger": Contact(w[1], w[2], true); break;
                case "show": Show(string.Join(" ", w.Skip(1))); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            Console.WriteLine("cannot do: " + line);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Active(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object " + name);
        return go;
    }

    /// <summary>Clicks the object's button; a button that is not interactable does nothing.</summary>
    static void Click(string name)
    {
        Button button = Active(name)?.GetComponentInChildren<Button>();
        if (button != null && button.interactable) button.onClick.Invoke();
        else Console.WriteLine(name + " does not react");
    }

    /// <summary>Moves the object by dx between its begin and end drag events, with one frame in between.</summary>
    static void Drag(string name, float dx)
    {
        Transform t = Active(name).transform;
        drags.TryGetValue(name, out var wiring);
        wiring.begin?.Invoke();
        t.localPosition += new Vector3(dx, 0, 0);
        EngineLoop.Frame();
        wiring.end?.Invoke();
    }

    /// <summary>A and B touch and part, each told of the other's collider, as the physics would report it.</summary>
    static void Contact(string a, string b, bool trigger)
    {
        GameObject ga = Active(a), gb = Active(b);
        Collider2D ca = ga?.GetComponent<Collider2D>(), cb = gb?.GetComponent<Collider2D>();
        if (ca == null || cb == null || !ca.enabled || !cb.enabled)
        {
            Console.WriteLine("no contact between " + a + " and " + b);
            return;
        }
        foreach (string phase in new[] { "Enter2D", "Exit2D" })
        {
            Report(ga, phase, cb, trigger);
            Report(gb, phase, ca, trigger);
        }
    }

    static void Report(GameObject to, string phase, Collider2D other, bool trigger)
    {
        if (trigger) to.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
        else to.SendMessage("OnCollision" + phase, new Collision2D(other), SendMessageOptions.DontRequireReceiver);
    }

    static void Show(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        var parts = new List<string> { name, go.activeInHierarchy ? "active" : "inactive", "position " + go.transform.position, "rotation " + go.transform.rotation.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture), "scale " + go.transform.localScale };
        foreach (Component c in go.GetComponents<Component>())
            switch (c)
            {
                case Text t: parts.Add("text \"" + t.text + "\""); break;
                case Image i: parts.Add($"image {i.sprite?.name} alpha {i.color.a:F2} fill {i.fillAmount:F3}"); break;
                case SpriteRenderer s: parts.Add($"sprite {s.sprite?.name} alpha {s.color.a:F2} layer {s.sortingLayerName} order {s.sortingOrder}"); break;
                case Button bt: parts.Add("interactable " + bt.interactable); break;
                case Slider sl: parts.Add("value " + sl.value); break;
                case Toggle tg: parts.Add("on " + tg.isOn); break;
                case Rigidbody2D rb: parts.Add("velocity " + rb.velocity + (rb.isKinematic ? " held" : "")); break;
                case AudioSource au: parts.Add("sound played " + au.playCount); break;
                case ParticleSystem ps: parts.Add("particles played " + ps.playCount); break;
            }
        Console.WriteLine(string.Join(", ", parts));
    }
}
