using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine is global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine anew with prefs of its own, and plays through the example's scenes and commands.</summary>
public abstract class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();

    protected Game()
    {
        EngineHost.prefsFile = Path.GetTempFileName();
        EngineHost.Reset();
        Console.SetOut(output);
    }

    public void Dispose() => File.Delete(EngineHost.prefsFile);

    protected static void Launch(params string[] letters) => Program.Start(false, letters);

    /// <summary>Launches, waits for the game scene and presses Play; the first letter has come up.</summary>
    protected static void Play(params string[] letters)
    {
        Launch(letters);
        Run("wait 1.1", "click Play", "wait 3");
    }

    protected static void Run(params string[] commands) => commands.ToList().ForEach(Program.Command);

    protected static GameObject Find(string name) => Program.Find(name);
    protected static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
    protected static string Shown => Get<SpriteRenderer>("BigLetter").sprite.name;
    protected static List<GameObject> Stars => EngineHost.objects.Where(o => o.name == "Star(Clone)").ToList();

    protected static void Press(GameObject go, bool held)
    {
        EngineHost.Mouse(Vector3.zero, held, go);
        EngineHost.Frame();
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Said()
    {
        string s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }
}
