// Shared by the tests: each boots the game through the start (host's Starter), as
// `dotnet run --project host` does, in a data folder of its own, and fails on any exception
// that the game's code logged.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest() { Engine.LogToConsole = false; }

    protected void Boot(int seed = 1, string logServer = "http://127.0.0.1:9/") => Starter.Boot(Data, seed, logServer);

    // Runs the commands in order and returns what the last one said.
    protected string Do(params string[] commands)
    {
        string said = null;
        foreach (var c in commands) said = Starter.Do(c);
        return said;
    }

    // A second start on the same data folder, as the phone does after the game was closed.
    protected void Restart(int seed = 1) { Do("quit"); Boot(seed); }

    public void Dispose()
    {
        int exceptions = Engine.Exceptions;
        Engine.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
        Assert.Equal(0, exceptions);
    }
}
