// The host's stand-in for the Unity player's main loop: boots the game, shows the labels on
// screen, then runs one typed command per line from stdin until EOF or "quit".
using System;

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        Console.Write(Host.Execute("show"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Host.Execute(line));
        }
    }
}
