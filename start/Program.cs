using System;
using UnityEngine;

/// <summary>
/// The console start: the host's part of the engine. It builds the scenes, runs the game's
/// scripts frame by frame and reads one command a line. Its one optional argument is the
/// platform, e.g. IPhonePlayer (Android by default).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0) Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        Game.Begin();
        Console.WriteLine(Game.State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool goOn = Game.Run(line);
            if (Host.quitRequested) Console.WriteLine("Application quit.");
            if (!goOn) break;
            Console.WriteLine(Game.State());
        }
        return 0;
    }
}
