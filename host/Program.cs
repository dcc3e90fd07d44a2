// The start: plays the game in the engine stand-in, a player's touches typed one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Game game = new Game();
        game.Boot();
        string line;
        while (!game.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(game.Command(line));
        }
    }
}
