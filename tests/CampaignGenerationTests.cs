/*
 * Checks the generated campaign: 24 levels whose room counts rise from one to four, every room
 * used in exactly five levels, base rewards starting at 500 and reaching 2000 on the last level,
 * and no errors logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignGenerationTests
{
    [Fact]
    public void TwentyFourLevelsUseEachRoomFiveTimesWithEarningsFromTheCurve()
    {
        Play.Start();
        LevelManager levels = LevelManager.instance;

        levels.GenerateCampaign();

        Assert.Equal(24, levels.Campaign.Count);
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 }, levels.Campaign.Select(l => l.Rooms.Count));
        foreach (LevelManager.RoomData room in levels.Rooms)
            Assert.Equal(5, levels.Campaign.Sum(l => l.Rooms.Count(r => r == room)));
        Assert.Equal(new[] { 500, 500, 500, 696 }, levels.Campaign.Take(4).Select(l => l.BaseReward));
        Assert.Equal(2000, levels.Campaign[23].BaseReward);
        Assert.Equal(0, Host.Errors);
    }
}
