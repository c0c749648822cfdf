/*
 * Tests for rules that no job test reaches: operand order and the five-character display, queueing
 * on a square, replaying a passed level, scoring a random puzzle, the last level, and hint price
 * and content. Each starts from empty PlayerPrefs through Game and uses its helpers.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, where no job test takes that path.</summary>
public class Rules : Game
{
    [Fact]
    public void SubtractionAndDivisionTakeTheLeftTileFirstAndShowFiveCharacters()
    {
        PlayerPrefs.SetInt("levelRandom", 22);
        Player.Start();
        // Tile 1 sits left of tile 2, so subtraction gives 1−2 = −1 even though 2 was flicked
        // first; tile 4 sits left of tile 3 on the bottom row, so division gives 4÷3, shown as the
        // five characters 1.333.
        Do("click Random", "flick 2 subtraction", "flick 1 subtraction", "flick 3 division", "flick 4 division", "wait 1");
        Assert.Equal("-1 1.333 ", Tiles);
    }

    [Fact]
    public void AThirdAndFourthTileWaitTheirTurnAndAFifthIsPushedOut()
    {
        PlayerPrefs.SetInt("levelRandom", 22);
        Player.Start();
        Do("click Random", "flick 1 multiplication", "flick 2 multiplication", "flick 3 multiplication", "flick 4 multiplication");
        // Tile 4 touching again counts as a fifth arrival and is thrown out at x velocity 6; the
        // queued pairs then give 1×2 = 2 and 3×4 = 12.
        GameObject.Find("multiplication").SendMessage("OnCollisionEnter2D", new Collision2D(Player.Tiles()[3]));
        Assert.Contains("tile 4: \"4\" value 4 at 2.67 -1, velocity 6 0\n", Do("wait 0.02"));
        Do("wait 1.2");
        Assert.Equal("2 12 ", Tiles);
    }

    [Fact]
    public void ALevelPassedAgainEarnsNothingAndKeepsTheSavedProgress()
    {
        PlayerPrefs.SetInt("levelLevels", 3);
        Player.Start();
        Do("click Levels", "click 1");
        MakeTen();
        // Replaying level 1 with 3 saved still deals level 2 next, but the score stays 5 and the
        // saved level stays 3.
        Assert.Contains("ScoreText: : 5  (Lvl 2)\n", Do("wait 1"));
        Assert.Equal((3, 5), (PlayerPrefs.GetInt("levelLevels", 1), PlayerPrefs.GetInt("Score", 5)));
    }

    [Fact]
    public void ARandomPuzzleSolvedRaisesTheScoreAndDealsAnother()
    {
        PlayerPrefs.SetInt("levelRandom", 22);
        Player.Start();
        Do("click Random");
        MakeTen();
        // Solving a random puzzle raises the score from 5 to 6, saves it, and deals four new
        // tiles.
        Assert.Contains("ScoreText: : 6\n", Do("wait 1"));
        Assert.Equal(4, Player.Tiles().Length);
        Assert.Equal(6, PlayerPrefs.GetInt("Score", 5));
    }

    [Fact]
    public void PassingLevel49DealsLevel50AndPassingThatShowsTheWinText()
    {
        PlayerPrefs.SetInt("levelLevels", 49);
        Player.Start();
        Do("click Levels", "click 49");
        DivideAddMultiply();
        Do("wait 1");
        // Passing level 49 deals level 50 (7 3 1 3); passing level 50 shows WinText, the saved
        // level stays 50, and Restart deals level 50 again.
        Assert.Equal("7 3 1 3 ", Tiles);
        Assert.Equal(50, PlayerPrefs.GetInt("levelLevels", 1));
        DivideAddMultiply();
        Assert.Contains("shown: Board, Operators, WinText\n", Do("wait 1"));
        Assert.Equal(50, PlayerPrefs.GetInt("levelLevels", 1));
        Do("click Restart");
        Assert.Equal("7 3 1 3 ", Tiles);
    }

    /// <summary>Plays a board such as 7 3 1 3 as ((7÷3)+1)×3.</summary>
    static void DivideAddMultiply() => Do("flick 1 division", "flick 2 division", "wait 1", "flick 1 addition", "flick 3 addition", "wait 1", "flick 1 multiplication", "flick 2 multiplication", "wait 0.6");

    [Fact]
    public void ALevelHintCostsTheLevelNumberAndIsRefusedBelowIt()
    {
        PlayerPrefs.SetInt("levelLevels", 3);
        PlayerPrefs.SetInt("Score", 9);
        Player.Start();
        Do("click Levels", "click 3");
        // A hint on level 3 costs 3, so the score goes from 9 to 6 and two more hints bring it to
        // 0. A fourth hint is refused with the lose sound and leaves the hint text unchanged.
        // Entering the level again clears the hint text, and a hint at score 0 is refused.
        Assert.Contains("ScoreText: : 6  (Lvl 3)\n", Do("click Hint"));
        Do("click Hint", "click Hint");
        string hint = Controller.hint2.text;
        Assert.Contains("sounds: lose\n", Do("click Hint"));
        Assert.Equal((0, hint), (Controller.score, Controller.hint2.text));
        Do("click Menu", "click Levels", "click 3");
        Assert.Contains("sounds: lose\n", Do("click Hint"));
        Assert.Equal((0, ""), (Controller.score, Controller.hint2.text));
    }

    [Fact]
    public void TheHintsOfALevelAreItsSolversBracketsInnermostFirst()
    {
        PlayerPrefs.SetInt("levelLevels", 11);
        PlayerPrefs.SetInt("Score", 40);
        Player.Start();
        Do("click Levels", "click 11", "click Hint");
        // Level 11 gives both inner brackets first, one per hint, and then the whole expression.
        Assert.Equal("9+6", Controller.hint2.text);
        Do("click Hint");
        Assert.Equal("3+2", Controller.hint2.text);
        Do("click Hint");
        Assert.Equal("(9+6)-(3+2)", Controller.hint2.text);
    }
}
