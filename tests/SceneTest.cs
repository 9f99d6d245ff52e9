using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's game scene with no save file, and leaves none behind.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 1f / 32;
    protected static readonly string SaveFile = Path.Combine(Application.persistentDataPath, "savedata.json");
    protected readonly Transform player;

    protected SceneTest()
    {
        Dispose();
        player = Example.BuildScene();
    }

    public void Dispose()
    {
        Engine.Clear();
        File.Delete(SaveFile);
    }

    protected static TriggerZone Zone => UnityEngine.Object.FindObjectsByType<TriggerZone>(FindObjectsInactive.Include, FindObjectsSortMode.None)[0];

    protected static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Plays frames for the given time; returns, for each source, the times (at the end of a frame)
    /// at which it was started.
    /// </summary>
    protected static List<float>[] Play(float seconds, params AudioSource[] sources)
    {
        var started = Array.ConvertAll(sources, source => new List<float>());
        for (var time = Frame; time <= seconds; time += Frame)
        {
            Engine.Frame(Frame);
            for (var i = 0; i < sources.Length; i++)
            {
                if (sources[i].isPlaying)
                {
                    started[i].Add(time);
                    sources[i].Stop();
                }
            }
        }
        return started;
    }

    /// <summary>
    /// Walks the player into the corridor's zone and out again.
    /// </summary>
    protected void Enter()
    {
        player.position = new Vector3(0, 0, 10);
        Engine.Frame(Frame);
        player.position = new Vector3(0, 0, 5);
        Engine.Frame(Frame);
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
    }
}
