// The rules the jobs rest on, where a fault would hide.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void RequestMatrixFollowsFourWayPairsAndNeedsBothEndsJoined()
    {
        // Opening a stage gives GameController.main a live board for Light to replace.
        Game.Open("Easy", 1);
        // An X+ tile leads the battery above it east to the bulb, which joins the battery below,
        // so the bulb lights; X- leads that path west into an empty cell. A battery-less ring and
        // a bulb joined at one end only both stay dark.
        Assert.Equal(new[] { true }, Game.Light(". BS .", ". X+ LWS", ". . BN"));
        Assert.Equal(new[] { false }, Game.Light(". BS .", ". X- LWS", ". . BN"));
        Assert.Equal(new[] { false }, Game.Light("SE EW SW", "NE LEW NW", "BE . ."));
        Assert.Equal(new[] { false }, Game.Light(". . .", "BE LEW .", ". . BW"));
    }

    [Fact]
    public void StaticTilesFullCellsAndShortDragsDoNotMove()
    {
        // Cell (1, 2) holds a static tile and cell (0, 2) cannot move into it, so neither slide
        // counts. The 30-pixel drag is shorter than a 213-pixel cell, so the count stays 0.
        Player player = Game.Open("Easy", 3, "330");
        player.Slide(3, 1, 2, 1, 0);
        player.Slide(3, 0, 2, 1, 0);
        string screen = player.Do("drag 147 853 147 823");
        Assert.Contains("\"Best: 3\"\n\"0\"\n", screen);
        Assert.Contains("left @ (147, 853)", screen);
        Assert.Contains("bottom static @ (360, 853)", screen);
    }

    [Fact]
    public void ReplayedStageTakesItsNewStarsWithoutOpeningAnother()
    {
        // Replaying stage 1 replaces its digit with the latest stars, two and then one. It adds no
        // new 0, since stage 2 is already open.
        Player player = Game.Open("Easy", 1, "30");
        player.Slide(3, 1, 1, 0, -1);
        player.Slide(3, 0, 1, 0, -1);
        player.Run(1f);
        Assert.Equal("20", PlayerPrefs.GetString("lvdmk1"));
        player.Do("click Reset");
        player.Slide(3, 2, 0, -1, 0);
        player.Slide(3, 1, 0, 1, 0);
        player.Slide(3, 2, 0, 0, 1);
        player.Run(1f);
        Assert.Equal("10", PlayerPrefs.GetString("lvdmk1"));
    }

    [Fact]
    public void LastStageOpensTheNextLevelAndNextGoesToTheLevelScreen()
    {
        // Nomal has three maps, so stage 3 is its last. Winning it fills 100%, saves "3330" and
        // opens Hard with "0", and Next goes to the Level screen instead of another stage.
        Player player = Game.Open("Nomal", 3, "330");
        player.Slide(5, 1, 0, 1, 0);
        player.Slide(5, 1, 1, 0, 1);
        player.Slide(5, 2, 0, 0, 1);
        player.Slide(5, 2, 2, 0, 1);
        player.Slide(5, 3, 0, -1, 0);
        player.Slide(5, 3, 2, -1, 0);
        Assert.Contains("\"100%\"", player.Do("wait 1"));
        Assert.Equal("3330", PlayerPrefs.GetString("lvdmk2"));
        Assert.Equal("0", PlayerPrefs.GetString("lvdmk3"));
        player.Do("click Next");
        Assert.Contains("\"Hard\"\n  \"Play\"", player.Do("wait 1"));
    }

    [Fact]
    public void UndoWalksBackTwoMoves()
    {
        Player player = Game.Open("Easy", 1);
        player.Slide(3, 1, 1, 0, -1);
        Assert.Contains("left @ (360, 640)", player.Slide(3, 0, 1, 1, 0));
        Assert.Contains("left @ (147, 640)", player.Do("click Undo"));
        string undone = player.Do("click Undo");
        Assert.Contains("bulb left-right @ (360, 640)", undone);
        Assert.Contains("\"Best: 1\"\n\"0\"\n", undone);
    }

    [Fact]
    public void EachLevelCountsItsOwnMaps()
    {
        // The map count is read per level from files. Two more Hard maps copied into the output
        // folder raise 0/2 to 0/4 the next time that screen opens, and the finally block removes
        // them for later tests.
        Player player = Game.Start();
        PlayerPrefs.SetString("lvdmk2", "0");
        PlayerPrefs.SetString("lvdmk3", "0");
        player.Do("click Play");
        Assert.Contains("\"0/3\"", player.Do("click Nomal"));
        player.Do("key Escape");
        Assert.Contains("\"0/2\"", player.Do("click Hard"));
        string hard = Path.Combine(AppContext.BaseDirectory, "Resources", "Maps", "Level 3");
        File.Copy(Path.Combine(hard, "map1.bytes"), Path.Combine(hard, "map3.bytes"));
        File.Copy(Path.Combine(hard, "map2.bytes"), Path.Combine(hard, "map4.bytes"));
        try
        {
            player.Do("key Escape");
            Assert.Contains("\"0/4\"", player.Do("click Hard"));
        }
        finally
        {
            File.Delete(Path.Combine(hard, "map3.bytes"));
            File.Delete(Path.Combine(hard, "map4.bytes"));
        }
    }

    [Fact]
    public void InterstitialWaitsForTheMinuteAndStopsAfterRemoveAds()
    {
        // The interstitial is ready only after sixty seconds of game time, and not once a
        // RemoveAds key is saved.
        Player player = Game.Start();
        Assert.False(Ads.main.IsInterstitialIsReady());
        player.Run(60f);
        Assert.True(Ads.main.IsInterstitialIsReady());
        PlayerPrefs.SetString("RemoveAds", string.Empty);
        Assert.False(Ads.main.IsInterstitialIsReady());
    }

    [Fact]
    public void StageTenAsksForARatingUntilRated()
    {
        // With nine stages done, opening stage 10 shows the rating popup, since no Rate key is
        // saved yet.
        Assert.Contains("\"Rate this game\"", Game.Open("Easy", 10, "3333333330").Screen());
    }
}
