using System;

/// <summary>
/// Plays the host: loads "StartGame", then runs one command a line from standard input; the end of
/// input closes the game.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Boot();
        string line;
        while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
            Host.Run(line);
        if (!UnityEngine.Application.quitRequested) UnityEngine.Application.Quit(); // the player closed the game
    }
}
