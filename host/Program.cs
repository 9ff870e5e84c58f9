// The example host: builds the scene, runs a second of frames, then takes one command a line from
// standard input until its end, `quit` or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        SystemLanguage language = SystemLanguage.English;
        if (args.Length == 2 && args[0] == "--lang") language = Enum.Parse<SystemLanguage>(args[1], true);
        SceneBuilder.Build(language);
        Controls.Wait(1f);
        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
            if (!Controls.Run(line)) break;
    }
}
