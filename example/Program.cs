using System;

/// <summary>
/// Plays Unity's part: builds the scene named on the command line, then runs the commands read
/// from standard input, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <scene> [round points per slot] < commands.txt");
            Console.WriteLine("scenes: " + string.Join(", ", Scenes.Names));
            return 1;
        }
        for (int i = 1; i < args.Length; i++)
        {
            Scenes.RoundPoints.Add(int.Parse(args[i]));
        }
        Host.Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Execute(line);
        }
        return 0;
    }
}
