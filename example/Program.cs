/*
 * Wires up by hand the objects and references the Inspector would supply, then drives the scene
 * from standard input. The zone's private next-scene name is set through reflection from the first
 * argument, or "Level2" when there is none. A first zero-length frame runs every Awake and
 * OnEnable before any command is read. Each input line then sends a trigger message, advances
 * time, or presses a key, and exactly one prompt line is printed for it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Plays Unity's part: builds the level's scene as the Inspector holds it, then plays frames from
/// the commands on standard input and prints the prompt's state after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioManager>().sfxSource = audio.AddComponent<AudioSource>();
        GameObject transition = new GameObject("SceneTransitionUI");
        transition.AddComponent<SceneTransitionUI>().uiDocument = Document(transition, "UI/SceneTransition.uxml");
        GameObject player = new GameObject("Player");
        GameObject crate = new GameObject("Crate");
        // Colliders are looked up by object name, so "enter Crate" sends the crate's collider; an
        // unknown name throws KeyNotFoundException.
        var colliders = new[] { player, crate }.ToDictionary(o => o.name, o => o.AddComponent<Collider>());
        GameObject zoneObject = new GameObject("Zone");
        ZoneWithUIToolkit zone = zoneObject.AddComponent<ZoneWithUIToolkit>();
        zone.uiDocument = Document(zoneObject, "UI/ZonePrompt.uxml");
        zone.target = player;
        zone.levelCompleteSfx = new AudioClip { name = "level-complete" };
        // An empty first argument sets the name to an empty string rather than falling back to
        // "Level2".
        typeof(ZoneWithUIToolkit).GetField("nextSceneName", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(zone, args.Length > 0 ? args[0] : "Level2");

        GameObject[] scene = { audio, transition, player, crate, zoneObject };
        GameObject.Frame(0f, scene);
        // The style is read once and reused, which works because rootVisualElement clones the tree
        // only on first access and returns that same tree afterwards.
        Style prompt = zone.uiDocument.rootVisualElement.Q<Label>("prompt-label").style;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "enter":
                    zone.SendMessage("OnTriggerEnter", colliders[words[1]]);
                    break;
                case "exit":
                    zone.SendMessage("OnTriggerExit", colliders[words[1]]);
                    break;
                case "wait":
                    // Seconds become 0.1-second frames: "wait 5" plays 50 frames and "wait 0.3"
                    // plays 3.
                    for (int frame = 0; frame < Math.Round(float.Parse(words[1]) * 10); frame++)
                    {
                        GameObject.Frame(0.1f, scene);
                    }
                    break;
                case "key":
                    // The key counts as pressed for this single frame only, since Frame clears all
                    // presses at its end.
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    GameObject.Frame(0.1f, scene);
                    break;
            }
            // This runs for every line, including blank or unknown commands, which fall through
            // the switch untouched.
            Console.WriteLine($"prompt: display {prompt.display}, opacity {prompt.opacity:0.##}, scale {prompt.scale.value.x:0.##}");
        }
    }

    private static UIDocument Document(GameObject owner, string uxmlPath)
    {
        UIDocument document = owner.AddComponent<UIDocument>();
        document.visualTreeAsset = new VisualTreeAsset(uxmlPath);
        return document;
    }
}
