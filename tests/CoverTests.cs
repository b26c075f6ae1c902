/*
 * Moves the player into a cover object with a trigger message, jumps to the next cover and then
 * leaves it. It checks the position halfway through the jump and at its end, the player state, the
 * jump button, and that no errors were logged.
 */
using UnityEngine;
using Xunit;

public class CoverTests
{
    /// <summary>
    /// Starts a level whose first room has no condition, enters the room's first Cover, and jumps.
    /// It returns the position 1.1 s after the jump, and start receives the position from before
    /// it. The loop runs at most 200 steps of 0.02 s, four seconds, while the transition lasts.
    /// </summary>
    static Vector3 Jump(out Vector3 start)
    {
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Play.Trigger(room.GetComponentInChildren<Cover>().gameObject);
        Host.Step(0.02f);
        Assert.True(UIManager.instance.CoverJumpButton.activeSelf);
        start = Play.Player.transform.position;
        CoverManager.instance.JumpCover();
        Host.Step(1.1f);
        Vector3 half = Play.Player.transform.position;
        for (int i = 0; i < 200 && CoverManager.instance.InTransition; i++) Host.Step(0.02f);
        return half;
    }

    [Fact]
    public void CoverEnteredShowsJumpButtonJumpFollowsTheNodesAndLeavingStandsUp()
    {
        Play.Start();
        Player player = Play.Player;
        GameObject button = UIManager.instance.CoverJumpButton;
        Vector3 start;
        Vector3 half = Jump(out start);
        // The path is checked at its midpoint, 1 along x and 2 along z from the start, and at its
        // end, 4 along z, each within 0.05.
        Assert.InRange(Vector3.Distance(start + new Vector3(1, 0, 2), half), 0, 0.05f);
        Assert.InRange(Vector3.Distance(start + new Vector3(0, 0, 4), player.transform.position), 0, 0.05f);
        Assert.Equal(Player.PlayerState.InCover, player.playerState);
        Assert.True(player.playerController.inCover);
        Assert.True(button.activeSelf);
        // Sending OnTriggerExit to the current cover must put the player back in Aiming, hide the
        // jump button and clear currentCover.
        Play.Trigger(CoverManager.instance.currentCover.gameObject, "OnTriggerExit");
        Assert.Equal(Player.PlayerState.Aiming, player.playerState);
        Assert.False(player.playerController.inCover);
        Assert.False(button.activeSelf);
        Assert.Null(CoverManager.instance.currentCover);
        Assert.Equal(0, Host.Errors);
    }
}
