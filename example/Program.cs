using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the title scene, then runs a line of standard input at a time and prints what the player would see.
/// </summary>
public static class Program
{
    private static readonly string[] ScreenNames = { "SettingsPanel", "PauseScreen", "DeathScreen", "WinScreen" };

    static Program() => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Scenes.Register();
        Engine.Load(0);
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// A command, or frames with the named buttons and keys held and axes given as Name=value; "*N" at the end runs N frames.
    /// </summary>
    public static string Run(string line)
    {
        List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            // A click or a slide is handled in a frame with nothing else held, as the UI does.
            case "click":
                Click(words[1]);
                words.Clear();
                break;
            case "slide" when Find<Slider>(words[1]) is Slider slider:
                slider.value = float.Parse(words[2]);
                Click(words[1] == "sfx" ? "SfxChange" : "MusicChange");
                words.Clear();
                break;
            case "move":
                Find<Player>().transform.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                return Status();
            case "list":
                foreach (GameObject g in Engine.Objects.Where(g => g.GetComponents<Component>().Any(c => c.GetType().Assembly == typeof(Player).Assembly)))
                {
                    Console.WriteLine($"{g.name} {g.transform.position}");
                }
                return Status();
            default:
                if (words.Count > 0 && words[^1].StartsWith('*'))
                {
                    frames = int.Parse(words[^1].Substring(1));
                    words.RemoveAt(words.Count - 1);
                }
                break;
        }
        Dictionary<string, float> axes = words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0].Replace('_', ' '), w => float.Parse(w.Split('=')[1]));
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(words.Where(w => !w.Contains('=')), axes);
        }
        return Status();
    }

    public static T Find<T>(string name = null) where T : Component =>
        Engine.Objects.Where(g => name == null || g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    private static string Status()
    {
        Player player = Find<Player>();
        MouseLook look = Find<MouseLook>();
        Tracker tracker = Find<Tracker>();
        string Text(string tag) => GameObject.FindGameObjectWithTag(tag)?.GetComponent<TMP_Text>().text ?? "-";
        string shown = string.Join(",", Engine.Objects.Select(g => g.name).Where(ScreenNames.Contains));
        return $"t={Time.time:F2} scene={Engine.Scene}"
            + (player ? $" pos={player.transform.position} yaw={MathF.Atan2(player.transform.forward.x, player.transform.forward.z) * 180 / MathF.PI:F1}" : "")
            + (look ? $" pitch={Pitch(look.transform.forward):F1}" : "")
            + (tracker ? $" health={Find<Slider>("Healthbar").value:F2} ammo={Text("Ammo")} gun={Text("Gun")} spawners={tracker.Spawners} enemies={tracker.Enemies}" : "")
            + $" screens={(shown == "" ? "-" : shown)} cursor={Cursor.lockState} timeScale={Time.timeScale:G3} sfx={SettingsManager.Instance.SfxVolume:F2} music={SettingsManager.Instance.MusicVolume:F2}";
    }

    /// <summary>
    /// Degrees above the horizon.
    /// </summary>
    private static float Pitch(Vector3 forward) => MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180 / MathF.PI;

    private static void Click(string method)
    {
        object menu = (object)Find<TitleManager>() ?? Find<UIHandler>();
        menu.GetType().GetMethod(method).Invoke(menu, null);
    }
}
