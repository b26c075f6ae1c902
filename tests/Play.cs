using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does: the example's scene, then Host.Load().</summary>
public static class Play
{
    public static void Start(bool testRoom = false, string prefsFile = null)
    {
        Host.Reset();
        if (prefsFile != null) Host.PrefsFile = prefsFile;
        Scene.Build(testRoom);
        Host.Load();
    }

    /// <summary>What the stand-ins print (analytics, store pages, purchases) while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
