// The host's start: builds the game's scene, then runs typed commands (one a line) until EOF or "quit".
using System;

public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Execute(line, Console.Out)) { }
    }
}
