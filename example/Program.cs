using System;

/// <summary>
/// Plays the host: loads "StartGame", then runs one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Boot();
        string line;
        while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
            Host.Run(line);
    }
}
