/*
 * Acceptance tests for the game, one per job. Each test starts with empty PlayerPrefs, because
 * xUnit builds a new Game for every test and its constructor clears them. It then calls
 * Player.Start and feeds text commands such as "click Levels", "flick 1 addition" or "wait 1" to
 * Player.Do. It asserts on the screen text that comes back, on the Controller's fields, on tile
 * texts and on saved PlayerPrefs. The assembly attribute runs tests one at a time, since
 * PlayerPrefs is static and backed by one file that every test rewrites.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player's scene with its commands, from empty PlayerPrefs.</summary>
public abstract class Game
{
    /// <summary>
    /// Runs before each test, so the keys a test sets are the only ones saved and every other
    /// GetInt falls back to its default.
    /// </summary>
    protected Game() => PlayerPrefs.DeleteAll();

    protected static Controller Controller => GameObject.Find("Controller").GetComponent<Controller>();

    /// <summary>
    /// Each tile's text followed by one space, in Player.Tiles order, so a board of 1 2 3 4 reads
    /// "1 2 3 4 " with a trailing space, as the assertions write it.
    /// </summary>
    protected static string Tiles => string.Concat(Player.Tiles().Select(t => t.GetComponent<Text>().text + " "));

    /// <summary>Runs the commands and gives what the screen showed after the last.</summary>
    protected static string Do(params string[] commands)
    {
        // Stays null if no command is given; with several commands only the last screen is kept.
        string screen = null;
        foreach (string command in commands)
            screen = Player.Do(command);
        return screen;
    }

    /// <summary>Makes 10 from a board of 1 2 3 4 as a player would: 1+2, 3+4, then 3+7.</summary>
    protected static string MakeTen() => Do("flick 1 addition", "flick 2 addition", "wait 1", "flick 1 addition", "flick 2 addition", "wait 1", "flick 1 addition", "flick 2 addition", "wait 0.6");

}

/// <summary>One test a job of ../shared/JOBS.md.</summary>
public class Jobs : Game
{
    [Fact]
    public void StartRestoresProgressAndShowsTheMenuAlone()
    {
        // With nothing saved the Controller starts at level 1 with score 5; after 7 and 12 are
        // saved under levelLevels and Score, a second Start reads them back.
        Assert.Contains("shown: Menu\n", Player.Start());
        Assert.Equal((1, 5), (Controller.levelLevels, Controller.score));
        PlayerPrefs.SetInt("levelLevels", 7);
        PlayerPrefs.SetInt("Score", 12);
        Player.Start();
        Assert.Equal((7, 12), (Controller.levelLevels, Controller.score));
    }

    [Fact]
    public void OnlyLevelsUpToTheSavedOneCanBePressed()
    {
        PlayerPrefs.SetInt("levelLevels", 3);
        Player.Start();
        // A saved levelLevels of 3 unlocks levels 1 to 3; clicking 4 leaves the level list on
        // screen, so no level starts.
        Assert.Contains("levels that can be pressed: 1 2 3\n", Do("click Levels"));
        Assert.StartsWith("shown: ShowLevels\n", Do("click 4"));
    }

    [Fact]
    public void ALevelDealsItsDigitsClockwiseFromTheTopLeft()
    {
        PlayerPrefs.SetInt("levelLevels", 2);
        Player.Start();
        string screen = Do("click Levels", "click 2");
        // Level 2 deals 6 0 9 1 to top left (-1,1), top right (1,1), bottom right (1,-1) and
        // bottom left (-1,-1), in that order.
        Assert.Contains("ScoreText: : 5  (Lvl 2)\n", screen);
        Assert.Contains("tile 1: \"6\" value 6 at -1 1,", screen);
        Assert.Contains("tile 2: \"0\" value 0 at 1 1,", screen);
        Assert.Contains("tile 3: \"9\" value 9 at 1 -1,", screen);
        Assert.Contains("tile 4: \"1\" value 1 at -1 -1,", screen);
        // Play from the level list deals 1 2 3 4, not the level 2 board just left.
        Do("click Menu", "click Levels", "click Play");
        Assert.Equal("1 2 3 4 ", Tiles);
    }

    [Fact]
    public void RandomDealsTheSavedPuzzle()
    {
        PlayerPrefs.SetInt("levelRandom", 400);
        Player.Start();
        // A random puzzle shows the score with no level suffix; the saved levelRandom 400 deals 5
        // 7 7 9.
        Assert.Contains("ScoreText: : 5\n", Do("click Random"));
        Assert.Equal("5 7 7 9 ", Tiles);
    }

    [Fact]
    public void AFlickSteersThrowsAndFreesATile()
    {
        Player.Start();
        Do("click Random");
        Rigidbody2D body = Player.Tiles()[0].GetComponent<Rigidbody2D>();
        Flick flick = body.GetComponent<Flick>();
        // Dragging to world point (-1,3) gives an upward velocity of 20, and releasing there gives
        // 4.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector2(-1f, 3f));
        flick.gameObject.SendMessage("OnMouseDrag");
        Assert.Equal(20f, body.velocity.y, 3);
        flick.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(4f, body.velocity.y, 3);
        // A release at y 1.2 gives 0.1 and one at y 50 gives 40, so the release speed has a
        // ceiling.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector2(-1f, 1.2f));
        flick.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(0.1f, body.velocity.y, 3);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector2(-1f, 50f));
        flick.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(40f, body.velocity.y, 3);

        Do("flick 1 addition");
        Assert.Contains("sounds: addition blip, addition tick, addition tick\n", Do("flick 2 addition"));
        // Pressing a tile that sits on a square clears the square's count and the tile's collided
        // flag, and leaves only rotation frozen.
        flick.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(0, GameObject.Find("addition").GetComponent<OperationAddition>().count);
        Assert.False(flick.collided);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
    }

    [Fact]
    public void TwoTilesInASquareMakeOneThrownOut()
    {
        PlayerPrefs.SetInt("levelRandom", 22);
        Player.Start();
        Do("click Random", "flick 1 addition", "flick 2 addition");
        // A tile already on the square touches it again while the pair combines: it is not queued.
        GameObject.Find("addition").SendMessage("OnCollisionEnter2D", new Collision2D(Player.Tiles()[0]));
        Do("wait 1");
        Assert.Equal(0, GameObject.Find("addition").GetComponent<OperationAddition>().count);
        Do("flick 1 multiplication");
        string screen = Do("flick 2 multiplication", "wait 1");
        // With the square emptied by then, a pair on multiplication leaves a 3 thrown left at -6
        // and a 12 thrown right at 6, with only the produce sound.
        Assert.Contains("tile 1: \"3\" value 3 at -2.71 1, velocity -6 0\n", screen);
        Assert.Contains("tile 2: \"12\" value 12 at 2.67 -1, velocity 6 0\n", screen);
        Assert.Contains("sounds: multiplication produce\n", screen);
    }

    [Fact]
    public void TenOnTheThirdCombinationWinsAndDealsTheNextLevel()
    {
        Player.Start();
        Do("click Levels", "click 1");
        string screen = MakeTen();
        // On the win, the LevelImage appears at once; one second later level 2 (6 0 9 1) is dealt,
        // the score goes from 5 to 6, and both values are saved.
        Assert.Contains("sounds: win\n", screen);
        Assert.Contains("shown: Board, Operators, LevelImage\n", screen);
        screen = Do("wait 1");
        Assert.StartsWith("shown: Board, Operators\n", screen);
        Assert.Contains("ScoreText: : 6  (Lvl 2)\n", screen);
        Assert.Equal("6 0 9 1 ", Tiles);
        Assert.Equal((2, 6), (PlayerPrefs.GetInt("levelLevels", 1), PlayerPrefs.GetInt("Score", 5)));
    }

    [Fact]
    public void AThirdCombinationThatIsNotTenLosesAndDealsTheBoardAgain()
    {
        Player.Start();
        // The third pair goes to multiplication instead of making 10, which brings the lose sound;
        // one second later the board 1 2 3 4 is dealt again.
        Do("click Levels", "click 1", "flick 1 addition", "flick 2 addition", "wait 1", "flick 1 addition", "flick 2 addition", "wait 1", "flick 1 multiplication");
        Assert.Contains("sounds: lose\n", Do("flick 2 multiplication", "wait 0.6"));
        Do("wait 1");
        Assert.Equal("1 2 3 4 ", Tiles);
    }

    [Fact]
    public void RestartDealsTheBoardAgain()
    {
        Player.Start();
        Do("click Levels", "click 1", "flick 1 addition", "flick 2 addition", "wait 1");
        // Restart mid-level deals the board again and empties the addition square's count.
        Do("click Restart");
        Assert.Equal("1 2 3 4 ", Tiles);
        Assert.Equal(0, GameObject.Find("addition").GetComponent<OperationAddition>().count);
    }

    [Fact]
    public void HintsRevealTheSolutionBracketByBracketForAPrice()
    {
        PlayerPrefs.SetInt("levelRandom", 22);
        Player.Start();
        Do("click Random", "click Hint");
        // Each hint wraps the previous one in brackets and adds one more step; three hints take
        // the score from 5 to 2.
        Assert.Equal("1+2", Controller.hint2.text);
        Do("click Hint");
        Assert.Equal("(1+2)+3", Controller.hint2.text);
        string screen = Do("click Hint");
        Assert.Equal("((1+2)+3)+4", Controller.hint2.text);
        Assert.Contains("ScoreText: : 2\n", screen);
        // Hints shows the Hints panel and a second click hides it again.
        Assert.Contains("shown: Board, Hints, Operators\n", Do("click Hints"));
        Assert.StartsWith("shown: Board, Operators\n", Do("click Hints"));
    }

    [Fact]
    public void TutorialMenuAndQuit()
    {
        Player.Start();
        string screen = Do("click Tutorial");
        // Tutorial appears with the Operators and a click sound; Back brings the Menu back alone,
        // and Quit leaves Player.quit set.
        Assert.StartsWith("shown: Operators, Tutorial\n", screen);
        Assert.Contains("sounds: click\n", screen);
        Assert.StartsWith("shown: Menu\n", Do("click Back"));
        Do("click Quit");
        Assert.True(Player.quit);
    }

    [Fact]
    public void APickedColourIsSavedShownAgainAndReset()
    {
        Player.Start();
        Do("click Colours");
        // The colour picked by pressing pixel (100, 310) survives a fresh Start; Reset brings
        // addition back to 1 0.251 0.204, and 0.251 is the 64/255 saved under add_g.
        Assert.Contains("square addition: colour 0.071 0.899 0.5\n", Do("press 100 310"));
        Do("click Up", "click Left");
        Player.Start();
        string screen = Do("click Colours");
        Assert.Contains("square addition: colour 0.071 0.899 0.5\n", screen);
        Assert.Contains("square subtraction: colour 0.231 0.831 0.776\n", screen);
        Assert.Contains("square addition: colour 1 0.251 0.204\n", Do("click Reset"));
        Assert.Equal(64f / 255f, PlayerPrefs.GetFloat("add_g"));
    }

    [Fact]
    public void ATileOffTheBoardIsPutBackOnItsEdge()
    {
        Player.Start();
        Do("click Random");
        // Moved to (5,6), one step of 0.02 s later the tile is at (2.67, 4.67) with velocity
        // (0,-1), so x 2.67 and y 4.67 are the edges it is put back on.
        Player.Tiles()[0].transform.position = new Vector2(5f, 6f);
        Assert.Contains("tile 1: \"", Do("wait 0.02"));
        Rigidbody2D body = Player.Tiles()[0].GetComponent<Rigidbody2D>();
        Assert.Equal((2.67f, 4.67f, 0f, -1f), (body.position.x, body.position.y, body.velocity.x, body.velocity.y));
    }

    [Fact]
    public void TheCameraFitsNineBySixteen()
    {
        // At 1080×2400 a 9:16 width of 1080 needs a height of 1920, which is 0.8 of 2400, leaving
        // 0.1 above and below; at 1440×1920 the height 1920 needs a width of 1080, which is 0.75
        // of 1440, leaving 0.125 at each side.
        Assert.StartsWith("viewport: x 0, y 0.1, width 1, height 0.8\n", Player.Start(1080, 2400));
        Assert.StartsWith("viewport: x 0.125, y 0, width 0.75, height 1\n", Player.Start(1440, 1920));
    }

    [Fact]
    public void TheTitleRocksAndTheTenIsPushedUp()
    {
        Player.Start();
        float before = GameObject.Find("Title").transform.rotation.z;
        Do("wait 0.1");
        Assert.NotEqual(before, GameObject.Find("Title").transform.rotation.z);
        Do("click Levels", "click 1");
        // The made 10 leaves at (-2.71,0) with velocity (-6,4), while another result is thrown
        // with y velocity 0, so a 10 is pushed up.
        Assert.Contains("tile 1: \"10\" value 10 at -2.71 0, velocity -6 4\n", MakeTen());
    }
}
