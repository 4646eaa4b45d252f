// One test for each thing the game offers a player, played through the player as a person plays.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Counts the screen lines that hold exactly the given text after any leading spaces; Multiline
    /// makes ^ and $ match at each line, so "&lt;star&gt;" does not also count "&lt;star&gt;
    /// (dark)".
    /// </summary>
    static int Count(string screen, string line)
    {
        return Regex.Matches(screen, "^ *" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
    }

    /// <summary>
    /// Steps the loading screen by hand: its text cycles through two, three and then one dot as
    /// time runs, the default Hint and lvdmk1 values are already saved while it shows, and Home
    /// appears only after about ten seconds in all.
    /// </summary>
    [Fact]
    public void StartGrowsTheLoadingTextSetsDefaultsThenShowsHome()
    {
        // Fresh rather than Start, since Start runs 10.5 seconds and would already be past the
        // loading screen.
        Game.Fresh();
        Player player = new Player();
        player.Run(0.8f);
        Assert.Contains("\"Loading..\"", player.Screen());
        player.Run(0.75f);
        Assert.Contains("\"Loading...\"", player.Screen());
        player.Run(0.75f);
        Assert.Contains("\"Loading.\"", player.Screen());
        Assert.Equal(3, PlayerPrefs.GetInt("Hint"));
        Assert.Equal("0", PlayerPrefs.GetString("lvdmk1"));
        Assert.DoesNotContain("[Play]", player.Screen());
        player.Run(8f);
        string home = player.Screen();
        Assert.Contains("[Play]", home);
        Assert.DoesNotContain("Loading", home);
    }

    [Fact]
    public void SoundButtonMutesAndTheChoiceHolds()
    {
        // Muting sets the listener volume to zero and saves a SoundOff key; the label still reads
        // off on Home after a trip to the Level screen, and a second click brings the volume back
        // to one.
        Player player = Game.Start();
        Assert.Contains("<sound off>", player.Do("click Sound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(PlayerPrefs.HasKey("SoundOff"));
        player.Do("click Play");
        Assert.Contains("<sound off>", player.Do("key Escape"));
        Assert.Contains("<sound on>", player.Do("click Sound"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void LevelListShowsEachLevelAndGoesHome()
    {
        // Easy is open by default and the other two levels show their prices; both Escape and the
        // Back button lead Home.
        Player player = Game.Start();
        string levels = player.Do("click Play");
        Assert.Contains("\"Easy\"\n  \"Play\"", levels);
        Assert.Contains("\"Nomal\"\n  \"1.99$\"", levels);
        Assert.Contains("\"Hard\"\n  \"2.99$\"", levels);
        Assert.Contains("== Home ==", player.Do("key Escape"));
        player.Do("click Play");
        Assert.Contains("== Home ==", player.Do("click Back"));
    }

    [Fact]
    public void LockedLevelOpensOnlyWhenTheStoreApproves()
    {
        // Without approval the click leaves the price in place and saves no lvdmk2 key; with
        // UnityPurchasing.approvePurchases set, the level reads Play after a further wait.
        Player player = Game.Start();
        player.Do("click Play");
        Assert.Contains("\"Nomal\"\n  \"1.99$\"", player.Do("click Nomal"));
        Assert.False(PlayerPrefs.HasKey("lvdmk2"));
        UnityPurchasing.approvePurchases = true;
        player.Do("click Nomal");
        Assert.Contains("\"Nomal\"\n  \"Play\"", player.Do("wait 1"));
    }

    [Fact]
    public void StageListShowsStarsLocksAndTheCurrentStage()
    {
        Player player = Game.Start();
        // Each digit of the progress string holds one stage's stars: "320" means three stars, then
        // two stars, then a current stage at 0. The header reads 2/10, the other seven stages show
        // as locked, and leaving the list saves a StageSlider1 key.
        PlayerPrefs.SetString("lvdmk1", "320");
        player.Do("click Play");
        string stages = player.Do("click Easy");
        Assert.Contains("\"2/10\"", stages);
        Assert.Contains("[Stage(Clone)] <stage>\n  \"1\"\n  <star>\n  <star>\n  <star>\n", stages);
        Assert.Contains("[Stage(Clone)] <stage>\n  \"2\"\n  <star>\n  <star>\n  <star> (dark)\n", stages);
        Assert.Contains("[Stage(Clone)] <current stage>\n  \"3\"\n  <star> (dark)\n", stages);
        Assert.Equal(7, Count(stages, "<locked stage>"));
        Assert.Contains("== Level ==", player.Do("key Escape"));
        Assert.True(PlayerPrefs.HasKey("StageSlider1"));
    }

    [Fact]
    public void StageShowsItsTilesOneByOneThenStartsAndATileSlides()
    {
        // The loop advances one frame at a time with Engine.Step. The count of tile lines may grow
        // by at most one per frame and must reach three, and START must show within the 120
        // frames.
        Player player = Game.Start();
        player.Do("click Play");
        player.Do("click Easy");
        player.Click("1");
        string tiles = "^(left|right|bulb left-right) @";
        int shown = 0;
        bool started = false;
        for (int frame = 0; frame < 120; frame++)
        {
            Engine.Step();
            string screen = player.Screen();
            int now = Regex.Matches(screen, tiles, RegexOptions.Multiline).Count;
            Assert.True(now == shown || now == shown + 1);
            shown = now;
            started |= screen.Contains("<START>");
        }
        Assert.Equal(3, shown);
        Assert.True(started);
        // Size 3 gives 640 / 3 ≈ 213.3 pixels a cell, so cell (2, 0) starts at (573, 427) and
        // moves up to (573, 640); the move counter after Best then reads 1.
        string moved = player.Slide(3, 2, 0, 0, 1);
        Assert.Contains("\"Level 1\"\n\"Easy\"\n\"Best: 1\"\n\"1\"\n", moved);
        Assert.Contains("right @ (573, 640)", moved);
    }

    [Fact]
    public void WinShowsLinesStarsAndSavesThenNextOpensTheNextStage()
    {
        Player player = Game.Open("Easy", 1);
        // This single move solves stage 1. A line overlay then marks the bulb at cell (1, 1), 40 +
        // 1.5 × 213.3 ≈ 360 across. The progress becomes "30": three stars for stage 1 and a 0
        // that opens stage 2.
        player.Slide(3, 2, 0, 0, 1);
        string won = player.Do("wait 2");
        Assert.Contains("line bulb left-right @ (360, 640)", won);
        Assert.Contains("\"10%\"", won);
        Assert.Equal(3, Count(won, "<star>"));
        Assert.Equal("30", PlayerPrefs.GetString("lvdmk1"));
        player.Do("click Next");
        Assert.Contains("\"Level 2\"", player.Do("wait 2"));
    }

    [Fact]
    public void OneBulbLitAloneFailsAndRetryRestartsTheStage()
    {
        // Progress "33330" makes stage 5 current. On its 128-pixel cells, pushing the tile at (2,
        // 1) up lights only one bulb, which must show Fail. After Retry the tile sits back at 40 +
        // 2.5 × 128 = 360, 320 + 1.5 × 128 = 512, with the count at 0.
        Player player = Game.Open("Easy", 5, "33330");
        Assert.Contains("\"Fail\"", player.Slide(5, 2, 1, 0, 1));
        player.Do("click Retry");
        string again = player.Do("wait 2");
        Assert.DoesNotContain("\"Fail\"", again);
        Assert.Contains("\"Best: 2\"\n\"0\"\n", again);
        Assert.Contains("left-right @ (360, 512)", again);
    }

    [Fact]
    public void UndoTakesBackTheLastMove()
    {
        Player player = Game.Open("Easy", 1);
        // Moving cell (0, 1) down to (0, 0) puts the tile at (147, 427); Undo returns it to (147,
        // 640) and resets the count to 0.
        Assert.Contains("left @ (147, 427)", player.Slide(3, 0, 1, 0, -1));
        string undone = player.Do("click Undo");
        Assert.Contains("left @ (147, 640)", undone);
        Assert.Contains("\"Best: 1\"\n\"0\"\n", undone);
    }

    [Fact]
    public void HintShowsTheSolutionUntilTheNextTouchOrInvitesToTheShop()
    {
        Player player = Game.Open("Easy", 1);
        // A hint uses one of the three default hints and draws the solution's tile faintly in its
        // target cell, and the next move clears it. With the count at zero the button shows No
        // hints left, whose Shop button opens a shop offering FreeHint.
        string hinted = player.Do("click Hint");
        Assert.Contains("\"Best: 1\"\n\"0\"\n\"2\"\n", hinted);
        Assert.Contains("hint right @ (573, 640) faint", hinted);
        player.Slide(3, 0, 1, 0, -1);
        Assert.DoesNotContain("hint right", player.Do("wait 1"));
        PlayerPrefs.SetInt("Hint", 0);
        Assert.Contains("\"No hints left\"", player.Do("click Hint"));
        player.Do("click Shop");
        Assert.Contains("[FreeHint]", player.Do("wait 1"));
    }

    [Fact]
    public void ResetReloadsEscapeClosesAPopupThenLeaves()
    {
        Player player = Game.Open("Easy", 1);
        player.Slide(3, 0, 1, 0, -1);
        // Reset puts a moved tile back and zeroes the count. The first Escape closes the No hints
        // left popup and only the second leaves to the stage list; the Level button then returns
        // to the Level screen.
        string reset = player.Do("click Reset");
        Assert.Contains("left @ (147, 640)", reset);
        Assert.Contains("\"Best: 1\"\n\"0\"\n", reset);
        PlayerPrefs.SetInt("Hint", 0);
        player.Do("click Hint");
        Assert.DoesNotContain("\"No hints left\"", player.Do("key Escape"));
        Assert.Contains("== Stage ==", player.Do("key Escape"));
        player.Do("click 1");
        Assert.Contains("== Level ==", player.Do("click Level"));
    }

    [Fact]
    public void ShopSellsOnlyWhatTheStoreApprovesAndGivesAFreeHint()
    {
        Player player = Game.Start();
        // Refused purchases change nothing. FreeHint plays an ad whose Finished callback
        // Advertisement.Show delivers on a later frame, hence the wait before the count reads 4.
        // Once approved, thirty hints bring the count to 34, and RemoveAds saves its key and hides
        // FreeHint on Home.
        Assert.Contains("\"Shop\"\n\"3\"\n", player.Do("click Shop"));
        player.Do("click Buy30Hint");
        Assert.Equal(3, PlayerPrefs.GetInt("Hint"));
        player.Do("click FreeHint");
        Assert.Contains("\"Shop\"\n\"4\"\n", player.Do("wait 1"));
        UnityPurchasing.approvePurchases = true;
        player.Do("click Buy30Hint");
        player.Do("click RemoveAds");
        Assert.Equal(34, PlayerPrefs.GetInt("Hint"));
        Assert.True(PlayerPrefs.HasKey("RemoveAds"));
        Assert.DoesNotContain("[FreeHint]", player.Do("key Escape"));
        player.Do("click Shop");
        Assert.DoesNotContain("[FreeHint]", player.Do("click Back"));
    }

    [Fact]
    public void AnInterstitialShowsFromStageSixThenTheNextStageOpens()
    {
        Player player = Game.Open("Easy", 6, "333330");
        // Sixty seconds pass first because the interstitial is ready only after a minute. The
        // three moves solve the 4 by 4 stage 6, and Next shows the video ad, recorded by
        // Advertisement.Show, before opening stage 7.
        player.Run(60f);
        player.Slide(4, 0, 2, 1, 0);
        player.Slide(4, 2, 0, 1, 0);
        player.Slide(4, 3, 0, 0, 1);
        player.Run(1f);
        player.Do("click Next");
        Assert.Contains("ad: video", Engine.events);
        Assert.Contains("\"Level 7\"", player.Do("wait 1"));
    }

    [Fact]
    public void RateOpensTheStoreForFourOrFiveStarsAndFeedbackBelow()
    {
        Player player = Game.Start();
        // RateButton does nothing until a star is chosen. Five stars opens the store page, closes
        // the popup and saves a Rate key; two stars instead starts an email intent of type
        // message/rfc822 to the feedback address. Escape also closes the popup.
        player.Do("click Rate");
        player.Do("click RateButton");
        Assert.DoesNotContain(Engine.events, e => e.StartsWith("url"));
        player.Do("click Star5");
        Assert.DoesNotContain("[Star1]", player.Do("click RateButton"));
        Assert.Contains("url: https://play.google.com/store/apps/details?id=YOUR_APP_ID", Engine.events);
        Assert.True(PlayerPrefs.HasKey("Rate"));
        player.Do("click Rate");
        player.Do("click Star2");
        player.Do("click RateButton");
        Assert.Contains(Engine.events, e => e.StartsWith("intent:") && e.Contains("setType(message/rfc822)") && e.Contains("feedback@studio.example"));
        player.Do("click Rate");
        Assert.DoesNotContain("[Star1]", player.Do("key Escape"));
    }

    [Fact]
    public void ShareSendsTheGamesLink()
    {
        Player player = Game.Start();
        // Share builds a SEND intent of type text/plain, with the store link as its EXTRA_TEXT,
        // inside a chooser titled Share Via; startActivity records it as an intent event.
        player.Do("click Share");
        Assert.Contains(Engine.events, e => e.StartsWith("intent:") && e.Contains("setAction(android.intent.action.SEND) setType(text/plain)")
            && e.Contains("putExtra(android.intent.extra.TEXT, https://play.google.com/store/apps/details?id=YOUR_APP_ID)") && e.Contains("Share Via"));
    }

    [Fact]
    public void EscapeOnHomeQuitsUnlessTheShopIsOpen()
    {
        // The first Escape only closes the shop; the second, on Home, sets HasQuit.
        Player player = Game.Start();
        player.Do("click Shop");
        player.Do("key Escape");
        Assert.False(player.HasQuit);
        player.Do("key Escape");
        Assert.True(player.HasQuit);
    }
}
