using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh PlayerPrefs file, and keeps what it prints.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        PlayerPrefs.path = PrefsPath;
        Console.SetOut(Output);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Launches (or relaunches) the program; on a first run the welcome dialog is accepted unless asked not to.</summary>
    protected void Launch(SystemLanguage language = SystemLanguage.English, bool acceptWelcome = true)
    {
        SceneBuilder.Build(language);
        Controls.Wait(1f);
        if (acceptWelcome && MonoSingletone<Canvas_ConfirmWithCaption>.inst.isShow)
        {
            Controls.Tap("Button_A");
            Controls.Wait(1f);
        }
    }

    protected static GM Gm => MonoSingletone<GM>.inst;

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PrefsPath);
        Assert.Empty(Engine.Exceptions);
        Assert.DoesNotContain("Error: ", Output.ToString());
    }
}
