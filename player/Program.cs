// The player program: it does Unity's part for the game's scripts. One command a line on standard input;
// after each it runs about a second of game time and prints the screen.
using System;

public static class Program
{
    public static void Main()
    {
        Player player = new Player();
        player.Run(1f);
        Console.Write(player.Screen());
        Console.WriteLine(Player.Commands);
        string line;
        while (!player.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Console.Write(player.Do(line));
            }
        }
    }
}
