using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in holds one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene of level "Level1", with its own save folder.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset("Level1");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "glider-tests", Guid.NewGuid().ToString());
    }

    // Reads a private field, as a look into the inspector would.
    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    protected static int Count(string name)
    {
        int n = 0;
        foreach (GameObject g in Engine.Objects) if (g.name == name) n++;
        return n;
    }
}

/// <summary>
/// Records the messages that a button or a panel sends to it.
/// </summary>
public class Receiver : MonoBehaviour
{
    public string last;
    void Clicked(GameObject sender) => last = "Clicked " + sender.name;
    void SetMessage(int index) => last = "SetMessage " + index;
    void OnMouseDown() => last = "OnMouseDown";
    void Go() => last = "Go";
}
