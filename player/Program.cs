// The engine player's part: builds the scene, runs its frames, takes the user's input as typed
// commands, one a line, and after each runs one frame and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static class driven one command at a time: Main or a caller runs Start once to build the scene,
/// then calls Do for each command. Both return the text report that Show builds after the frame
/// they run.
/// </summary>
public static class Player
{
    /// <summary>
    /// Set by the quitting handler that the static constructor adds. Main stops reading input once
    /// it is true, and Start sets it back to false.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// The handler is added once per process and outlives every scene, so a later Start must clear
    /// the flag itself.
    /// </summary>
    static Player() => Application.quitting += () => quit = true;

    static void Main(string[] args)
    {
        int width = 1080;
        int height = 1920;
        // The loop stops one short of the end, so a flag in the last place, with no value after
        // it, is ignored. For example, "-screen-width 720" gives a 720 by 1920 screen.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "-screen-width")
                width = int.Parse(args[i + 1]);
            else if (args[i] == "-screen-height")
                height = int.Parse(args[i + 1]);
        Console.Write(Start(width, height));
        string line;
        // The flag is checked before each read, so after a command that quits, no further line is
        // read. Blank lines run no frame and print nothing.
        while (!quit && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0)
                Console.Write("> " + line + "\n" + Do(line));
    }

    /// <summary>Builds the scene on a screen of that size and runs its first frame.</summary>
    public static string Start(int width = 1080, int height = 1920)
    {
        quit = false;
        Screen.width = width;
        Screen.height = height;
        // Reset empties the roots, behaviours and coroutines first, so a second Start builds on an
        // empty scene rather than on the previous one.
        Engine.Reset();
        // Cleared so that the first report lists only the sounds played while the scene is built
        // and during its first frame.
        AudioSource.played.Clear();
        Scene.Build();
        Engine.Frame();
        // Read after the first frame, so the report shows the rect as the scripts left it after
        // their Awake, Start and Update.
        Rect rect = Camera.main.rect;
        return $"viewport: x {F(rect.x)}, y {F(rect.y)}, width {F(rect.width)}, height {F(rect.height)}\n" + Show();
    }

    /// <summary>Carries out one command, then one frame, and tells what the screen shows.</summary>
    public static string Do(string command)
    {
        // Runs of spaces collapse, so "click   Hint" gives two words. A blank command leaves the
        // array empty, and words[0] then throws an IndexOutOfRangeException that the catch below
        // turns into the "no such thing" reply.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "click":
                    // FindObjectsOfType only sees objects active in the hierarchy, so a button on
                    // a hidden screen is not found. Several screens have a "Back" button; the
                    // first active one in depth-first order is used. A button that is found but
                    // not interactable is skipped, though the frame still runs.
                    Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                    if (button != null && button.interactable)
                        button.onClick.Invoke();
                    break;
                case "flick":
                    // N counts from 1 in Tiles' order, so "flick 2 addition" takes the second
                    // tile. An N out of range throws IndexOutOfRangeException, and an unknown
                    // square makes First throw InvalidOperationException; the catch below handles
                    // both.
                    Flick(Tiles()[int.Parse(words[1]) - 1], GameObject.FindGameObjectsWithTag("Operation").First(s => s.name == words[2]));
                    break;
                case "press":
                    // Y is typed from the top and stored from the bottom. On a 1920-high screen,
                    // "press 100 300" sets (100, 1620), and Event.mousePosition turns it back into
                    // 300 for GUI.RepeatButton.
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), Screen.height - float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                    Input.mouseButtonHeld = true;
                    break;
                case "wait":
                    // The frame after the switch counts as one of the round(S / step) frames, so
                    // the loop runs one fewer. "wait 1" gives 50, that is 49 frames here plus 1
                    // after. "wait 0" runs only the final frame.
                    for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.step); i > 1; i--)
                        Engine.Frame();
                    break;
                default:
                    return "commands: click NAME, flick N SQUARE, press X Y, wait S\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            return "no such thing on the screen: " + command + "\n";
        }
        // The held flag is cleared only after this frame, so OnGUI sees a press for exactly one
        // frame.
        Engine.Frame();
        Input.mouseButtonHeld = false;
        return Show();
    }

    /// <summary>
    /// The user drags the tile to the square and lets go there; the tile reaches the square keeping its
    /// place along the square's lane, and touches the tiles already sitting there, as the physics would report.
    /// </summary>
    static void Flick(GameObject tile, GameObject square)
    {
        Vector2 from = tile.transform.position;
        Vector2 at = square.transform.position;
        // The left and right squares' lanes run up and down, the top and bottom ones' across.
        Vector2 to = Math.Abs(at.x) > Math.Abs(at.y) ? new Vector2(at.x, from.y) : new Vector2(from.x, at.y);
        // Gathered before the flick, so the list holds only tiles that had already collided with
        // this square, and never the flicked tile itself.
        GameObject[] sitting = Tiles().Where(t => t != tile && t.GetComponent<Flick>().collided && t.GetComponent<Flick>().collidedOp == square).ToArray();
        Input.mousePosition = Camera.main.WorldToScreenPoint(from);
        tile.SendMessage("OnMouseDown");
        Input.mousePosition = Camera.main.WorldToScreenPoint(to);
        tile.SendMessage("OnMouseDrag");
        tile.SendMessage("OnMouseUp");
        // Nothing moves bodies by itself, so the tile is put at its destination by hand, after the
        // mouse handlers have run.
        tile.transform.position = to;
        // The square hears of the collision before the tile does, and each pair of sitting tiles
        // is then reported to both sides.
        square.SendMessage("OnCollisionEnter2D", new Collision2D(tile));
        tile.SendMessage("OnCollisionEnter2D", new Collision2D(square));
        foreach (GameObject other in sitting)
        {
            tile.SendMessage("OnCollisionEnter2D", new Collision2D(other));
            other.SendMessage("OnCollisionEnter2D", new Collision2D(tile));
        }
    }

    /// <summary>The tiles on the board, in the order the screen numbers them from 1.</summary>
    public static GameObject[] Tiles() => GameObject.FindGameObjectsWithTag("Tile");

    static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.Append("shown: " + string.Join(", ", Scene.screens.Where(s => s.activeInHierarchy).Select(s => s.name)) + "\n");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.gameObject.tag != "Tile" && text.transform.parent?.gameObject.tag != "LevelButton")
                screen.Append($"  {text.gameObject.name}: {text.text}\n");
        GameObject[] levels = GameObject.FindGameObjectsWithTag("LevelButton");
        if (levels.Length > 0)
            screen.Append("  levels that can be pressed: " + string.Join(" ", levels.Where(b => b.GetComponent<Button>().interactable).Select(b => b.name)) + "\n");
        foreach (Pulsate pulsate in UnityEngine.Object.FindObjectsOfType<Pulsate>())
        {
            Quaternion rotation = pulsate.transform.rotation;
            // Gives the angle about z of a rotation only about z. For example, z = 0.2588 and w =
            // 0.9659 give 30 degrees.
            screen.Append($"  {pulsate.gameObject.name} rotated {F(2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI)} degrees\n");
        }
        foreach (GameObject square in GameObject.FindGameObjectsWithTag("Operation"))
        {
            Color color = square.GetComponent<SpriteRenderer>().color;
            screen.Append($"  square {square.name}: colour {F(color.r)} {F(color.g)} {F(color.b)}\n");
        }
        GameObject[] tiles = Tiles();
        for (int i = 0; i < tiles.Length; i++)
        {
            Rigidbody2D body = tiles[i].GetComponent<Rigidbody2D>();
            screen.Append($"  tile {i + 1}: \"{tiles[i].GetComponent<Text>().text}\" value {F(tiles[i].GetComponent<FloatValue>().tileValue)} at {F(body.position.x)} {F(body.position.y)}, velocity {F(body.velocity.x)} {F(body.velocity.y)}\n");
        }
        if (AudioSource.played.Count > 0)
            screen.Append("  sounds: " + string.Join(", ", AudioSource.played.Select(Sound)) + "\n");
        // Emptied after each report, so every report lists only the sounds played since the
        // previous one.
        AudioSource.played.Clear();
        return screen.ToString();
    }

    static string Sound(AudioSource source)
    {
        // The source's place among its object's AudioSources picks the name. The second source on
        // "addition" reads "addition produce", and the third on the Controller reads "click".
        // Scene.Build gives each of those objects three sources.
        int index = Array.IndexOf(source.GetComponents<AudioSource>(), source);
        return source.gameObject.name == "Controller" ? new[] { "win", "lose", "click" }[index] : source.gameObject.name + " " + new[] { "blip", "produce", "tick" }[index];
    }

    /// <summary>
    /// At most three decimals, trailing zeros dropped, and a point as the separator in any culture:
    /// 2.0 gives "2", and 0.12345 gives "0.123".
    /// </summary>
    static string F(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);
}
