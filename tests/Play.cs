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
        // A new start of the program: no manager of the last scene is left in a static field.
        foreach (Type type in typeof(Account).Assembly.GetTypes())
            foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        if (prefsFile != null) Host.PrefsFile = prefsFile;
        Scene.Build(testRoom);
        Host.Load();
    }

    public static Player Player { get { return GameManager.instance.player; } }

    /// <summary>The engine's trigger message from the player's collider to the object.</summary>
    public static void Trigger(GameObject target, string message = "OnTriggerEnter")
    {
        target.SendMessage(message, Player.GetComponent<CharacterController>());
    }

    /// <summary>
    /// Plays the first campaign level whose first room's objective set matches, as the play button
    /// does (HideMenu, StartGame), through the loading screen; returns the room.
    /// </summary>
    public static Room StartLevel(Func<ObjectiveSet, bool> match)
    {
        return StartLevel(LevelManager.instance.Campaign.FindIndex(l => match(l.Rooms[0].myRoom.ObjectiveSets[0])));
    }

    public static Room StartLevel(int level)
    {
        Account.instance.CampaignLevel = level;
        MenuManager.instance.HideMenu();
        GameManager.instance.StartGame();
        Host.Step(1.5f);
        return LevelManager.instance.currentRoom;
    }

    /// <summary>Meets the objectives of a room without KillAll: each item picked up, then the exit.</summary>
    public static void ClearRoom()
    {
        foreach (ObjectiveSet.Objective objective in LevelManager.instance.currentRoom.currentObjectiveSet.Objectives)
            Trigger(objective.Item ?? objective.Trigger);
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
