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

/// <summary>
/// Host commands for a short stick push and the pause after it that the panels' input delay needs.
/// </summary>
public static class Stick
{
    public static void Push(int controller, string axis, int value, int times)
    {
        for (int i = 0; i < times; i++)
        {
            TestHelpers.Run("stick " + controller + " Left Stick " + axis + " " + value, "wait 0.05", "stick " + controller + " Left Stick " + axis + " 0", "wait 0.25");
        }
    }

    public static void Down(int controller, int times = 1) { Push(controller, "Y", -1, times); }
    public static void Up(int controller, int times = 1) { Push(controller, "Y", 1, times); }
    public static void Right(int controller, int times = 1) { Push(controller, "X", 1, times); }
    public static void Left(int controller, int times = 1) { Push(controller, "X", -1, times); }
}
