// The start: it plays the engine's part. It builds the game scene from the scripts of src/ on the
// stand-in engine (stubs/), walks the player down the corridor each round and takes the player's
// choice of port from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using Animancer;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using ValviTia.Anomalie;

public static class Example
{
    public static readonly Vector3 AnomalieDoor = new Vector3(-3, 0, 20), NormalDoor = new Vector3(3, 0, 20);

    /// <summary>
    /// The objects that the anomalies show, and the board's percentage of correct decisions.
    /// </summary>
    public static readonly List<GameObject> Anomalien = new();
    public static TMP_Text Score;

    public static void Main()
    {
        Play(Console.In, Console.Out);
    }

    public static void Play(TextReader input, TextWriter output)
    {
        var player = BuildScene();
        output.WriteLine(Corridor(player));
        for (var choice = input.ReadLine(); choice != null; choice = input.ReadLine())
        {
            if (choice != "anomaly" && choice != "normal")
            {
                output.WriteLine("Type anomaly or normal.");
                continue;
            }

            Walk(player, choice == "anomaly" ? AnomalieDoor : NormalDoor);
            output.WriteLine("Correct decisions: " + Score.text);
            output.WriteLine(Corridor(player));
        }

        var saveFile = Path.Combine(Application.persistentDataPath, "savedata.json");
        if (File.Exists(saveFile))
        {
            output.WriteLine("Saved progress: " + File.ReadAllText(saveFile));
        }
    }

    /// <summary>
    /// The game scene: the player at the start point, the controllers, the board, the options, the
    /// two ports at the corridor's end and two anomalies, one behind a zone in the corridor.
    /// </summary>
    public static Transform BuildScene()
    {
        var startPoint = new GameObject("StartPoint").transform;
        var player = new GameObject("Player") { tag = "Player" };
        var controller = player.AddComponent<FirstPersonController>();
        player.AddComponent<BoxCollider>();

        var game = new GameObject("Game");
        game.AddComponent<GameController>().Set("player", controller).Set("startPoint", startPoint);
        game.AddComponent<LightmapSwitcher>().Set("brightLightmaps", new[] { new Texture2D { name = "Bright" } }).Set("darkLightmaps", new[] { new Texture2D { name = "Dark" } });
        game.AddComponent<HideMouseCursor>();

        var board = new GameObject("Board");
        var title = board.AddComponent<TMP_Text>();
        title.text = "Correct decisions";
        Score = board.AddComponent<TMP_Text>();
        var textBoard = board.AddComponent<TextBoard>().Set("title", title).Set("middlePart", Score).Set("endPart", board.AddComponent<TMP_Text>());
        board.AddComponent<RecordDecisions>().Set("correctTextBoard", textBoard);

        var options = new GameObject("Options");
        options.AddComponent<OptionsController>();
        options.AddComponent<SetVolume>();
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var volume = camera.AddComponent<Volume>();
        volume.profile = new VolumeProfile();
        volume.profile.Add<ColorAdjustments>();

        Trigger("AnomaliePort", AnomalieDoor, new Vector3(1, 2, 1)).AddComponent<StartEndDoor>().Set("firstPersonController", controller).Set("portPosition", startPoint).Set("isAnomaliePort", true);
        Trigger("NormalPort", NormalDoor, new Vector3(1, 2, 1)).AddComponent<StartEndDoor>().Set("firstPersonController", controller).Set("portPosition", startPoint);

        Anomalien.Clear();
        Anomalie("Painting", new Vector3(2, 1, 5), null);
        Anomalie("Shadow", new Vector3(-2, 0, 18), Trigger("Zone", new Vector3(0, 0, 10), new Vector3(4, 2, 1)).AddComponent<TriggerZone>());
        return player.transform;
    }

    private static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        var trigger = new GameObject(name);
        trigger.transform.position = position;
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return trigger;
    }

    /// <summary>
    /// An entity that shows a hidden object: at once when activated, or on the zone's first entry
    /// after that.
    /// </summary>
    private static void Anomalie(string name, Vector3 position, TriggerZone triggerZone)
    {
        var entity = new GameObject(name + "Anomalie");
        var shown = new GameObject(name);
        shown.transform.parent = entity.transform;
        shown.transform.position = position;
        shown.SetActive(false);
        Anomalien.Add(shown);
        entity.AddComponent<AnimationAnomalie>().Set("triggerZone", triggerZone).Set("gameObjectForAnomalie", shown)
            .Set("animancerComponent", shown.AddComponent<AnimancerComponent>()).Set("normalAnimationClip", new AnimationClip { name = "Idle" })
            .Set("normalAnimationSpeed", 1f).Set("anomalieAnimationClip", new AnimationClip { name = name + "Moves" }).Set("anomalieAnimationSpeed", 1.5f);
    }

    /// <summary>
    /// Walks the player to the corridor's end, through the zone, and names the anomalies in sight.
    /// </summary>
    public static string Corridor(Transform player)
    {
        Walk(player, new Vector3(0, 0, 15));
        var visible = Anomalien.FindAll(shown => shown.activeSelf).ConvertAll(shown => shown.name);
        return "Visible anomalies: " + (visible.Count == 0 ? "none" : string.Join(", ", visible));
    }

    /// <summary>
    /// Walks the player toward a point in twenty steps of a frame each; a port moves the player on.
    /// </summary>
    public static void Walk(Transform player, Vector3 to)
    {
        var step = (to - player.position) / 20;
        for (var i = 0; i < 20; i++)
        {
            player.position += step;
            Engine.Frame(0.1f);
        }
    }
}
