/*
 * Drives the game through Game on a save directory of its own per test, sending commands with Step
 * and reading the one-line state back through Field and Bars. Launch points the data path at that
 * directory, resets the PubStaVar statics and builds a new Game; calling it again within a test
 * acts as a restart that reads what the earlier run saved. Save writes files before Launch to fake
 * earlier sessions. Payments are steered with AndroidJavaObject.PayNextForTest, which makes only
 * the next PayStart answer succeed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own empty save directory.
    /// </summary>
    string dir = Directory.CreateTempSubdirectory().FullName;

    //像新启动一样：自己的存档目录，静态量复位
    Game Launch()
    {
        Application.persistentDataPath = dir;
        // These statics survive a new Game, so without this reset a relaunch would carry over the
        // previous round's flags and score.
        PubStaVar.isDestroy = PubStaVar.isOver = PubStaVar.isPlayerMove = PubStaVar.isInstantiate = PubStaVar.isStart = PubStaVar.isRestart = false;
        PubStaVar.Score = 0;
        PubStaVar.highest = 0;
        return new Game();
    }

    void Save(string name, string line)
    {
        File.WriteAllText(Path.Combine(dir, name), line + "\n");
    }

    static string Field(string state, string key)
    {
        // Takes the value after key= up to the next whitespace; requiring start or a space before
        // the key stops it matching the tail of another key, and a missing key gives an empty
        // string.
        return Regex.Match(state, "(?:^| )" + key + "=(\\S*)").Groups[1].Value;
    }

    static float[][] Bars(string state)
    {
        // Each bar x:y:scale becomes a float[3]; an empty crossbars field gives no bars.
        return Field(state, "crossbars").Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(b => b.Split(':').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
    }

    [Fact]
    public void Launch_RestoresFilesAndEnergyEarnedWhileClosed()
    {
        Save("Highest.txt", "30");
        Save("Manual.txt", "20");
        Save("One_0.txt", "2");
        Save("HortationTime.txt", "100");
        Save("Time.txt", DateTime.Now.AddMinutes(-65).ToString());
        string s = Launch().State();
        Assert.Equal("30", Field(s, "highest"));
        // The expectations fit 100 s saved plus 3900 s away: 4000 s holds two 1800 s periods, so
        // 20 + 2 × 10 = 40, and the 400 s left over leave 1400 s, 23分20秒; 23分19秒 allows a second
        // to tick.
        Assert.Equal("40", Field(s, "energy"));
        Assert.Contains(Field(s, "timer"), new[] { "23分20秒", "23分19秒" });
        Assert.Equal("buy1", Field(s, "grey"));
        // Launching wrote no file beyond the five saved ones.
        Assert.Equal(5, Directory.GetFiles(dir).Length);
    }

    [Fact]
    public void Tap_StartsRound()
    {
        string s = Launch().Step("tap");
        Assert.Equal("40", Field(s, "energy"));
        Assert.Equal("-10", Field(s, "jia"));
        Assert.Equal("BJ_Button,One", Field(s, "shown"));
        // Fields are x:scale.x:velocity.y:gravity; a started round has gravity on.
        Assert.Equal("-0.3:1:0:on", Field(s, "player"));
    }

    [Fact]
    public void Tap_WithTooLittleEnergy_OpensPrompt()
    {
        Save("Manual.txt", "5");
        Game game = Launch();
        string s = game.Step("tap");
        Assert.Equal("5", Field(s, "energy"));
        Assert.Equal("血能不足", Field(s, "jia"));
        Assert.Equal("startT,BJ_Button,PromptT,One", Field(s, "shown"));
        Assert.Equal("startT,BJ_Button,One", Field(game.Step("prompt-no"), "shown"));
    }

    [Fact]
    public void Tap_InRound_Lifts()
    {
        Game game = Launch();
        game.Step("tap");
        // The second tap, inside the round, sets upward velocity 5.
        Assert.Equal("5", Field(game.Step("tap"), "player").Split(':')[2]);
    }

    [Fact]
    public void Wall_ScoresAndPutsCrossbarsOnOtherSide()
    {
        Game game = Launch();
        game.Step("tap");
        string s = game.Step("hit Left");
        Assert.Equal("10", Field(s, "score"));
        Assert.Equal("wall", Field(s, "sound"));
        // Hitting Left sets scale.x to -1 and puts both bars at x 3 with scale.y 1; hitting Right
        // mirrors that to 1, x -3 and scale.y -1.
        Assert.Equal("-1", Field(s, "player").Split(':')[1]);
        Assert.Equal(2, Bars(s).Length);
        Assert.All(Bars(s), b => Assert.Equal(new[] { 3f, 1f }, new[] { b[0], b[2] }));
        s = game.Step("hit Right");
        Assert.Equal("20", Field(s, "score"));
        Assert.Equal("1", Field(s, "player").Split(':')[1]);
        Assert.Equal(2, Bars(s).Length);
        Assert.All(Bars(s), b => Assert.Equal(new[] { -3f, -1f }, new[] { b[0], b[2] }));
    }

    [Fact]
    public void Crash_EndsRoundAndRaisesHighest()
    {
        Game game = Launch();
        game.Step("tap");
        game.Step("hit Left");
        string s = game.Step("hit Cross");
        Assert.Equal("OverT,One", Field(s, "shown"));
        Assert.Equal("10", Field(s, "highest"));
        Assert.Equal("death", Field(s, "sound"));
    }

    [Fact]
    public void Again_BringsBackStartScreen()
    {
        Game game = Launch();
        game.Step("tap");
        game.Step("hit Left");
        game.Step("hit Cross");
        string s = game.Step("again");
        Assert.Equal("startT,BJ_Button,One", Field(s, "shown"));
        Assert.Equal("0", Field(s, "score"));
        Assert.Empty(Bars(s));
        // Energy went from 50 to 40 on the first tap and falls by 10 again, so again gave nothing
        // back.
        Assert.Equal("30", Field(game.Step("tap"), "energy"));
    }

    [Fact]
    public void Shop_OpensPagesAndCloses()
    {
        Game game = Launch();
        Assert.Equal("startT,storeT,One", Field(game.Step("shop"), "shown"));
        string s = game.Step("next");
        Assert.Equal("上一页", Field(s, "next"));
        Assert.Equal("startT,storeT,Two", Field(s, "shown"));
        Assert.Equal("下一页", Field(game.Step("next"), "next"));
        Assert.Equal("startT,BJ_Button,One", Field(game.Step("shop-close"), "shown"));
    }

    [Fact]
    public void Buy_FailsUnpaidAndAddsEnergyWhenPaid()
    {
        Game game = Launch();
        game.Step("shop");
        // Without PayNextForTest the answer is 1, so energy stays 50; the answer arrives a frame
        // later, inside this Step's 6 frames.
        string s = game.Step("buy120");
        Assert.Equal("购买失败，请重试！", Field(s, "success"));
        Assert.Equal("50", Field(s, "energy"));
        AndroidJavaObject.PayNextForTest();
        s = game.Step("buy120");
        Assert.Equal("170", Field(s, "energy"));
        Assert.Equal("您已成功购买120点血能！", Field(s, "success"));
        Assert.Equal("startT,BJ_Button,One", Field(s, "shown"));
    }

    [Fact]
    public void EnergyTimer_GivesTenEveryHalfHourUnderFifty()
    {
        Save("HortationTime.txt", "1790");
        Save("Manual.txt", "40");
        Game game = Launch();
        Assert.Equal("0分10秒", Field(game.State(), "timer"));
        // 12 s is 720 frames, past the 10 s left, so 40 becomes 50; starting from 50 nothing is
        // added.
        Assert.Equal("50", Field(game.Step("wait 12"), "energy"));
        Save("HortationTime.txt", "1790");
        Save("Manual.txt", "50");
        Assert.Equal("50", Field(Launch().Step("wait 12"), "energy"));
    }

    [Fact]
    public void Back_OpensAndClosesExitDialog()
    {
        Game game = Launch();
        Assert.Equal("startT,ExitT,One", Field(game.Step("escape"), "shown"));
        Assert.Equal("startT,BJ_Button,One", Field(game.Step("exit-no"), "shown"));
        Assert.Equal("startT,ExitT,One", Field(game.Step("return"), "shown"));
    }

    [Fact]
    public void Back_ClosesShopThenPromptThenOpensExit()
    {
        Save("Manual.txt", "5");
        Game game = Launch();
        game.Step("tap");
        game.Step("shop");
        Assert.Equal("startT,BJ_Button,PromptT,One", Field(game.Step("return"), "shown"));
        Assert.Equal("startT,BJ_Button,One", Field(game.Step("return"), "shown"));
        Assert.Equal("startT,ExitT,One", Field(game.Step("return"), "shown"));
    }

    [Fact]
    public void ExitYes_SavesAndNextLaunchRestores()
    {
        Game game = Launch();
        game.Step("tap");
        game.Step("hit Left");
        game.Step("hit Cross");
        game.Step("exit-yes");
        Assert.True(Host.quit);
        // exit-yes leaves six files in a directory that started empty.
        Assert.Equal(6, Directory.GetFiles(dir).Length);
        string s = Launch().State();
        Assert.Equal("40", Field(s, "energy"));
        Assert.Equal("10", Field(s, "highest"));
        //切到后台时保存，之后被关闭也不丢
        game = Launch();
        game.Step("tap");
        game.Step("pause");
        // The earlier exit saved 40; this tap costs 10, and pause alone saves the 30 the relaunch
        // reads.
        Assert.Equal("30", Field(Launch().State(), "energy"));
    }

    [Fact]
    public void FlashTexts_ClearAfterOneAndHalfSeconds()
    {
        Game game = Launch();
        game.Step("tap");
        Assert.Equal("", Field(game.Step("wait 1.5"), "jia"));
        // Not paid, so the failure text is what has to clear.
        game.Step("buy120");
        Assert.Equal("", Field(game.Step("wait 1.5"), "success"));
    }

    [Fact]
    public void Crossbars_GrowEachHundredToSixAtDistinctHeightsAwayFromWall()
    {
        Game game = Launch();
        game.Step("tap");
        for (int hit = 1; hit <= 50; hit++)
        {
            string wall = hit % 2 == 1 ? "Left" : "Right";
            float[][] bars = Bars(game.Step("hit " + wall));
            // Hits 1 to 9 expect 2 bars, 10 to 19 expect 3, and from hit 40 on 6; each hit scores
            // 10, so one more bar per 100 points.
            Assert.Equal(Math.Min(2 + hit / 10, 6), bars.Length);
            Assert.Equal(bars.Length, bars.Select(b => b[1]).Distinct().Count());
            // Bars always sit on the wall opposite the one just hit.
            Assert.All(bars, b => Assert.Equal(wall == "Left" ? 3f : -3f, b[0]));
        }
    }

    [Fact]
    public void OneTimePack_GreyOnceBoughtAndRefusedAfter()
    {
        Game game = Launch();
        AndroidJavaObject.PayNextForTest();
        string s = game.Step("buy1");
        Assert.Equal("51", Field(s, "energy"));
        Assert.Equal("buy1", Field(s, "grey"));
        game.Step("wait 10");
        AndroidJavaObject.PayNextForTest();
        // Paid again but refused: the one-time pack keeps energy at 51.
        Assert.Equal("51", Field(game.Step("buy1"), "energy"));
    }

    [Fact]
    public void Purchase_WaitsForPayOkTimer()
    {
        Game game = Launch();
        AndroidJavaObject.PayNextForTest();
        game.Step("buy120");
        AndroidJavaObject.PayNextForTest();
        // Refused straight after the first purchase even though paid; energy stays 170.
        Assert.Equal("170", Field(game.Step("buy245"), "energy"));
        game.Step("wait 10");
        // Passes with no new PayNextForTest, so the refused purchase must have left the earlier
        // flag unused; 170 + 245 = 415.
        Assert.Equal("415", Field(game.Step("buy245"), "energy"));
    }

    [Fact]
    public void EnergyWhileClosed_AddsFiftyAtMost()
    {
        Save("Manual.txt", "5");
        Save("Time.txt", DateTime.Now.AddHours(-10).ToString());
        // Ten hours away adds only 50 to 5.
        Assert.Equal("55", Field(Launch().State(), "energy"));
    }

    [Fact]
    public void DataStore_MissingOrMalformedFilesActAsFirstLaunch()
    {
        string first = Launch().State();
        Save("Manual.txt", "abc");
        Save("Highest.txt", "x");
        Save("Time.txt", "soon");
        // Unparsable files must give exactly the state of a launch with no files.
        Assert.Equal(first, Launch().State());
        Assert.Contains("highest=0 energy=50 timer=30分0秒", first);
    }
}
