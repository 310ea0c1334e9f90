// The start: plays the engine's part. Registers the scenes, loads the one named (default build scene 0), then runs the commands read from standard input.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            if (args.Length > 0) Loop.Load(args[0]);
            else Loop.Load(0);
            Loop.Step();
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
            PlayerPrefs.Save();
        }
    }
}
