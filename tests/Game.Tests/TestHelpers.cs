using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example does and drives it with the host's commands.
/// </summary>
public static class TestHelpers
{
    public static void Start(string scene, params string[] commands)
    {
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
        Random.InitState(1);
        Host.Start(scene);
        Run(commands);
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    public static T Get<T>(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }
}
