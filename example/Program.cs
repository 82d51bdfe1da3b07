using System;

namespace Example
{
    /// <summary>
    /// The host's part of Unity: loads the first scene, runs frames and turns each line typed on
    /// standard input into the player's input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host();
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                host.Run(line);
            }
        }
    }
}
