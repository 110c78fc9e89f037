using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.VFX;
using Valve.VR;
using Virtualis.Device.Platform;
using Virtualis.PatientManager;

/// <summary>
/// The start: plays the host's part. It builds the scene, hands the station the session's
/// settings, initializes it, then runs the loop at 60 frames per simulated second on the commands
/// read from standard input, printing the sounds played and the effects started or stopped.
/// </summary>
public static class Program
{
    static readonly Dictionary<object, int> s_reported = new Dictionary<object, int>();

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SESSION.json");
            return 2;
        }
        var settings = new Dictionary<string, object>();
        foreach (var property in JsonDocument.Parse(File.ReadAllText(args[0])).RootElement.EnumerateObject())
        {
            JsonElement value = property.Value;
            settings[property.Name] = value.ValueKind == JsonValueKind.Number ? value.GetDouble()
                : value.ValueKind == JsonValueKind.String ? value.GetString() : (object)value.GetBoolean();
        }

        Scene scene = Scene.Build();
        scene.Framed += Report;
        GPv3.Load(settings);
        scene.Frame();
        Communication.OnInitialization.Invoke();

        string line;
        while (!PlayerLoop.Quitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(scene, words);
            }
            catch (FormatException)
            {
                Console.WriteLine("bad number in: " + line);
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine("missing value in: " + line);
            }
        }
        return 0;
    }

    static float Number(string word) => float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);

    static void Run(Scene scene, string[] words)
    {
        switch (words[0])
        {
            case "wait":
                scene.Run(Number(words[1]));
                break;
            case "plate":
                StaticVR.SetReading(new Vector2(Number(words[1]), Number(words[2])), Number(words[3]));
                break;
            case "aim":
                float x = Number(words[1]), y = Number(words[2]);
                string hand = words.Length > 3 ? words[3] : "both";
                if (hand != "right")
                {
                    scene.Aim(scene.LeftHand, x, y);
                }
                if (hand != "left")
                {
                    scene.Aim(scene.RightHand, x, y);
                }
                break;
            case "trigger" when words[1] == "left" || words[1] == "right":
                scene.Trigger.Press(words[1] == "left" ? SteamVR_Input_Sources.LeftHand : SteamVR_Input_Sources.RightHand);
                scene.Frame();
                break;
            case "key" when words[1].Length == 1 && char.IsLetter(words[1][0]):
                Input.PressKey((KeyCode)char.ToLowerInvariant(words[1][0]));
                scene.Frame();
                break;
            case "slider" when scene.Sliders.ContainsKey(words[1]):
                scene.Move(words[1], Number(words[2]));
                break;
            case "solution" when words[1] == "show" || words[1] == "hide":
                if (words[1] == "show")
                {
                    ExerciceManager.Instance.ShowSolution();
                }
                else
                {
                    ExerciceManager.Instance.HideSolution();
                }
                break;
            case "pause" when words[1] == "on" || words[1] == "off":
                TimeManager.Instance.IsPause = words[1] == "on";
                break;
            case "look":
                Look(scene);
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                break;
        }
    }

    /// <summary>
    /// Prints the sounds played and the effects started or stopped in the last frame.
    /// </summary>
    static void Report()
    {
        foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            s_reported.TryGetValue(source, out int played);
            foreach (var clip in source.playedClips.Skip(played))
            {
                Console.WriteLine("sound " + clip.name);
            }
            s_reported[source] = source.playedClips.Count;
        }
        foreach (var particles in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
        {
            s_reported.TryGetValue(particles, out int played);
            if (particles.playCount > played)
            {
                Console.WriteLine("effect particles of " + particles.name + " started");
            }
            s_reported[particles] = particles.playCount;
        }
        foreach (var effect in UnityEngine.Object.FindObjectsOfType<VisualEffect>())
        {
            s_reported.TryGetValue(effect, out int playing);
            if (playing != (effect.playing ? 1 : 0))
            {
                Console.WriteLine("effect " + effect.name + (effect.playing ? " started" : " stopped"));
            }
            s_reported[effect] = effect.playing ? 1 : 0;
        }
    }

    static string F(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);

    static void Look(Scene scene)
    {
        List<CardScript> cards = scene.CardsInPlay;
        for (int i = 0; i < cards.Count; i++)
        {
            Vector3 position = cards[i].transform.position;
            Console.WriteLine("card {0} at {1} {2}: {3}, {4}, pair {5}", i + 1, F(position.x), F(position.y),
                cards[i].m_isTurned ? "face up" : "face down", cards[i].CardFound ? "found" : "not found", cards[i].IdPaire);
        }
        Console.WriteLine("target at {0} {1}", F(scene.Target.position.x), F(scene.Target.position.y));
        Console.WriteLine("hold gauge {0}", F(scene.HoldGauge.fillAmount));
        Console.WriteLine("{0} {1}", scene.TimeLabel.text, scene.TimeText.text);
        Console.WriteLine("pairs found {0}, mean time per pair {1}, cards shown by mistake {2}, mean cards per pair {3}",
            scene.PairsFound.text, scene.MeanTime.text, scene.CardsShownByMistake.text, scene.MeanCards.text);
        Console.WriteLine("preview cards {0}", scene.Previews.childCount);
        foreach (var outline in new[] { scene.CapacityOutline, scene.ObjectiveOutline })
        {
            Console.WriteLine("{0} {1}: {2}", outline.name, outline.enabled ? "shown" : "hidden", outline.positions.Length < 360 ? "not drawn"
                : string.Join(", ", new[] { 0, 90, 180, 270 }.Select(a => a + "° " + F(outline.positions[a].x) + " " + F(outline.positions[a].y))));
        }
    }
}
