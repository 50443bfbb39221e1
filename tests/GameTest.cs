using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes from the main menu, frame by frame, through the stand-in's host.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Scenes.Start();
        Host.Frame();
    }

    // An error in a script fails the test.
    public void Dispose() => Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors));

    protected static Player Player => Get<Player>("Player");

    protected static GameObject Find(string name) => Host.FindAny(name);

    protected static T Get<T>(string name) where T : Component => Host.FindAny(name).GetComponent<T>();

    protected static void Click(string name)
    {
        Assert.True(Host.Click(name), "no button " + name);
        Host.Frames(2);
    }

    // Holds the key for that many frames, then lets it go.
    protected static void Hold(KeyCode key, int frames)
    {
        Host.Press(key);
        Host.Frames(frames);
        Host.Release(key);
        Host.Frame();
    }

    protected static void Explore() => Click("Explore");

    // Walks from room 0's entrance onto its exit, into room 1.
    protected static void WalkToRoom1()
    {
        Hold(KeyCode.D, 60);
        Hold(KeyCode.S, 53);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
        => Assert.True(((Vector2)expected - (Vector2)actual).magnitude <= within, $"expected {expected}, was {actual}");
}
