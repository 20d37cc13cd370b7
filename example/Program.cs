using System;
using System.Collections.Generic;
using System.Linq;
using Jalrevia;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Builds the scene named, then runs 60 frames a second of game
/// time on the commands typed, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? args[0] : "MainMenu");
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + "; commands: wait S, key K, hold K, release K, axis NAME V, pad N ACTION, pad N AXIS V, click BUTTON, hover LABEL, leave LABEL, show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0) Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": World.Run(float.Parse(w[1])); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); World.Step(); break;
            case "hold": Input.HoldKey(Enum.Parse<KeyCode>(w[1]), true); break;
            case "release": Input.HoldKey(Enum.Parse<KeyCode>(w[1]), false); break;
            case "axis": Input.SetAxis(string.Join(" ", w[1..^1]), float.Parse(w[^1])); break;
            case "pad" when w.Length == 3: ReInput.players.GetPlayer(int.Parse(w[1])).Press(w[2]); World.Step(); break;
            case "pad": ReInput.players.GetPlayer(int.Parse(w[1])).SetAxis(w[2], float.Parse(w[3])); break;
            case "click": Scenes.buttons[w[1]](); World.Step(); break;
            case "hover": Scenes.labels[w[1]].behavior.HoverActionEnter(Scenes.labels[w[1]].label); break;
            case "leave": Scenes.labels[w[1]].behavior.HoverActionExit(Scenes.labels[w[1]].label); break;
            case "show": Show(); break;
            default: Console.WriteLine("? " + w[0]); break;
        }
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name} t={Time.time:0.00} cursor={(Cursor.visible ? "shown" : "hidden")},{Cursor.lockState}{(Application.quitRequested ? " QUIT" : "")}");
        foreach (GameObject go in World.Objects)
        {
            IEnumerable<string> state = new[] { go.transform.position.ToString() };
            if (!go.activeSelf) state = state.Append("inactive");
            Console.WriteLine("  " + go.name + " " + string.Join(" ", state.Concat(go.GetComponents<Component>().Select(Describe).Where(s => s != null))));
        }
    }

    static string Describe(Component c)
    {
        string off = c is Behaviour b && !b.enabled ? " off" : "";
        switch (c)
        {
            case Rigidbody2D r: return $"{r.bodyType} v={r.velocity}";
            case Drop d: return $"drop={d.type} layer={d.gameObject.layer}";
            case Connector k: return (k.isConnected ? "connected" : "free") + (k.GetComponent<BoxCollider2D>().isTrigger ? ",open" : ",closed");
            case TubeEnd e: return e.canBeGrabed ? "grabbable" : "gliding";
            case Renderer r when r.materials.Length > 0: return $"alpha={r.materials[0].GetFloat("_AlphaEffect"):0.00}";
            case Renderer r: return r.enabled ? null : "hidden";
            case Text x: return $"text=\"{x.text}\" size={x.fontSize} {x.color}";
            case AudioSource a: return a.isPlaying ? "playing " + a.clip.name : "idle";
            case Animation a: return a.playing == null ? null : "anim=" + a.playing;
            case Animator a when a.parameters.Count > 0: return string.Join(",", a.parameters.Select(p => p.Key + "=" + p.Value));
            case ParticleSystem p: return p.isPlaying ? "particles" : null;
            case Player p: return $"player scale={p.transform.localScale.x:0.00}{off}";
            case GameManager g: return $"drops={g.dropCount} paused={g.gamePaused}";
            case Movement m: return $"jumps={m.jumpCount}";
            case AudioComponent a: return a.activeInstances.Count + " sounds";
            default: return off == "" ? null : c.GetType().Name + off;
        }
    }
}
