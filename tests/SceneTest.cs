using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty engine, the scripts' statics as they were at start, no saves
/// (kept in a file of the tests' own) and a fixed random seed.
/// </summary>
public abstract class SceneTest
{
    static readonly List<KeyValuePair<FieldInfo, object>> statics;

    static SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt"));
        statics = typeof(Mission).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition)
            .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
    }

    protected SceneTest()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.seed = 1;
    }

    protected const float FrameTime = 1f / 30f;

    /// <summary>Registers empty scenes under these names, so that loading them can be seen.</summary>
    protected static void Levels(params string[] names)
    {
        foreach (string name in names) Engine.Scenes[name] = () => { };
    }

    protected static void Tick() { Engine.Frame(FrameTime); }

    /// <summary>Blank video frames in the resources the example's video scene plays.</summary>
    protected static Texture2D[] Frames(int count)
    {
        Texture2D[] frames = Enumerable.Range(0, count).Select(i => new Texture2D(4, 4)).ToArray();
        for (int i = 0; i < count; i++) Engine.Resources["IntroVideo/frame" + i] = frames[i];
        return frames;
    }

    /// <summary>Something that is not the player, with a collider to enter triggers.</summary>
    protected static Collider Stranger() { return new GameObject("Stranger", typeof(CapsuleCollider)).GetComponent<Collider>(); }

    /// <summary>The copies Instantiate has made of the named object.</summary>
    protected static GameObject[] Clones(string name) { return Engine.Objects.Where(o => o.name == name + "(Clone)").ToArray(); }
}
