// Starts the game on a machine with no Xbox 360 controller: the real Game1, with the controller
// stand-in (VirtualController.cs) reading its steps from standard input.
using System;

namespace StuntFly
{
    static class Launcher
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new VirtualController(game, Console.In, Console.Out));
                game.Run();
            }
        }
    }
}
