// The scene that the game's missing scene file would hold, built in code from the scripts of src/ and
// wired as the scene's inspector would wire them. The palette's art is missing: a plain placeholder
// texture stands in for it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>The objects that are shown and hidden as screens.</summary>
    public static GameObject[] screens;

    /// <summary>
    /// The button lambdas read this static field when they are clicked, not when they are created,
    /// so they work even though it is assigned only near the end of Build.
    /// </summary>
    static Controller controller;

    /// <summary>
    /// Every object starts as a root, and Child moves it under its parent. The order of creation
    /// therefore sets the order that Tiles, Show and tag searches follow.
    /// </summary>
    public static void Build()
    {
        // The tag is what lets Camera.main find this camera.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<BlackBoxCamera>();

        GameObject controllerObject = new GameObject("Controller");
        // Program.Sound names these three, in this order, win, lose and click.
        for (int i = 0; i < 3; i++)
            controllerObject.AddComponent<AudioSource>();

        GameObject menu = new GameObject("Menu");
        Child(menu, "Title").AddComponent<Pulsate>();
        Button(menu, "Levels", () => controller.ShowLevels());
        Button(menu, "Random", () => controller.GoToRandom());
        Button(menu, "Tutorial", () => { controller.PlayClick(); controller.ShowTurorial(); });
        Button(menu, "Quit", () => controller.QuitGame());

        GameObject board = new GameObject("Board");
        Child(board, "Numbers");
        Text scoreText = Label(board, "ScoreText");
        Button(board, "Hint", () => controller.Hint());
        Button(board, "Hints", () => controller.ShowHints());
        Button(board, "Restart", () => { controller.PlayClick(); controller.Restart(); });
        // Back plays the click and shows the menu; the level, colour and tutorial screens use it
        // too.
        Button(board, "Menu", Back);

        GameObject hints = new GameObject("Hints");

        GameObject prefabs = new GameObject("Prefabs");
        Canvas tile = Tile(prefabs, "Tile", 0f);
        Canvas ten = Tile(prefabs, "Ten", 200f);
        // The holder is inactive, so the templates are not found by tag, and their scripts get no
        // Awake, Start or Update. Copies made by Instantiate are new roots and are therefore
        // active.
        prefabs.SetActive(false);

        // The board is StickyTiles' rectangle; each square stands 1.1 inside an edge, so that a result
        // thrown out of it lands on that edge, and the squares' lanes are AdjustTile's ranges.
        GameObject operators = new GameObject("Operators");
        GameObject addition = Square(operators, "addition", -1.61f, 0f, new Color(255f / 255f, 64f / 255f, 52f / 255f, 1f), controllerObject, tile, ten);
        GameObject subtraction = Square(operators, "subtraction", 0f, -3.66f, new Color(59f / 255f, 212f / 255f, 198f / 255f, 1f), controllerObject, tile, ten);
        GameObject multiplication = Square(operators, "multiplication", 1.57f, 0f, new Color(255f / 255f, 143f / 255f, 45f / 255f, 1f), controllerObject, tile, ten);
        GameObject division = Square(operators, "division", 0f, 3.57f, new Color(60f / 255f, 173f / 255f, 50f / 255f, 1f), controllerObject, tile, ten);

        GameObject showLevels = new GameObject("ShowLevels");
        // Fifty buttons named 1 to 50. The "LevelButton" tag keeps their labels out of Show's text
        // lines and puts the interactable ones in its levels line.
        for (int level = 1; level <= 50; level++)
        {
            GameObject button = Child(showLevels, level.ToString());
            button.tag = "LevelButton";
            Label(button, "Text").text = level.ToString();
            ButtonManager manager = button.AddComponent<ButtonManager>();
            manager.controller = controllerObject;
            button.AddComponent<Button>().onClick.AddListener(manager.Level);
        }
        LevelGetter getter = Child(showLevels, "Play").AddComponent<LevelGetter>();
        getter.controller = controllerObject;
        getter.gameObject.AddComponent<Button>().onClick.AddListener(getter.Level1);
        Button(showLevels, "Back", Back);

        GameObject colorScheme = new GameObject("ColorScheme");
        ColorPicker picker = colorScheme.AddComponent<ColorPicker>();
        picker.colorPicker = Palette(picker.ImageWidth, picker.ImageHeight);
        // The GUI rect starts at 93, 300 from the top left; these turn it into the palette's pixels.
        picker.offsetx = -93;
        picker.offsety = 300 + picker.ImageHeight - 1;
        // The picker's selected operation starts as the addition square.
        picker.operation = picker.addition = addition;
        picker.subtraction = subtraction;
        picker.multiplication = multiplication;
        picker.division = division;
        Button(colorScheme, "Up", picker.UpArrow);
        Button(colorScheme, "Down", picker.DownArrow);
        Button(colorScheme, "Left", picker.LeftArrow);
        Button(colorScheme, "Right", picker.RightArrow);
        Button(colorScheme, "Reset", picker.ResetColors);
        Button(colorScheme, "Back", Back);
        // Added after the colour screen exists, because the lambda captures it. It becomes the
        // menu's last button.
        Button(menu, "Colours", () => { controller.PlayClick(); colorScheme.SetActive(true); operators.SetActive(true); menu.SetActive(false); });

        GameObject tutorial = new GameObject("Tutorial");
        Button(tutorial, "Back", Back);

        GameObject levelImage = new GameObject("LevelImage");
        // Both start hidden. Show lists the win text only once something activates it.
        levelImage.SetActive(false);
        GameObject winText = new GameObject("WinText");
        winText.AddComponent<Text>().text = "You made it through every level!";
        winText.SetActive(false);

        // Added last, so that the other scripts start while their screens are shown, before its Start
        // hides them.
        controller = controllerObject.AddComponent<Controller>();
        controller.menu = menu;
        controller.board = board;
        controller.operators = operators;
        controller.colorScheme = colorScheme;
        controller.showLevels = showLevels;
        controller.hints = hints;
        controller.tutorial = tutorial;
        controller.hint2 = Label(hints, "hint2");
        controller.hintExplanation = Label(hints, "hintExplanation");
        controller.current = Label(hints, "current");
        controller.another = Label(hints, "another");
        controller.winText = winText;
        controller.scoreText = scoreText.gameObject;
        controller.addition = addition;
        controller.subtraction = subtraction;
        controller.multiplication = multiplication;
        controller.division = division;
        controller.canvas = tile;
        controller.levelImage = levelImage;
        // One second, or 50 frames of 0.02 seconds each.
        controller.levelDisplayTime = 1f;

        // Show's "shown" line lists the active ones among these nine, in this order.
        screens = new[] { menu, board, hints, operators, showLevels, colorScheme, tutorial, levelImage, winText };
    }

    static void Back()
    {
        controller.PlayClick();
        controller.ShowMenu();
    }

    /// <summary>
    /// SetParent keeps the world position, which is still the origin, and takes the object out of
    /// the roots. Children are then listed in creation order.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

    /// <summary>
    /// The child's name is what "click NAME" looks for.
    /// </summary>
    static void Button(GameObject parent, string name, UnityAction onClick) => Child(parent, name).AddComponent<Button>().onClick.AddListener(onClick);

    /// <summary>A tile prefab: a Canvas whose child 0 is the tile; the ten's tile also has Mover.</summary>
    static Canvas Tile(GameObject holder, string name, float moverForce)
    {
        GameObject canvas = Child(holder, name);
        canvas.AddComponent<CanvasScaler>().dynamicPixelsPerUnit = 10f;
        GameObject tile = Child(canvas, "Tile");
        tile.tag = "Tile";
        tile.AddComponent<Text>();
        tile.AddComponent<FloatValue>();
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<Rigidbody2D>();
        Flick flick = tile.AddComponent<Flick>();
        flick.threshHoldVel = 0.5f;
        flick.throwPower = 2f;
        flick.speed = 10f;
        tile.AddComponent<StickyTiles>();
        if (moverForce > 0f)
            tile.AddComponent<Mover>().throwForce = moverForce;
        return canvas.AddComponent<Canvas>();
    }

    static GameObject Square(GameObject operators, string operation, float x, float y, Color color, GameObject controllerObject, Canvas tile, Canvas ten)
    {
        // The operators holder sits at the origin, so each square's world position equals its
        // local one.
        GameObject square = Child(operators, operation);
        square.tag = "Operation";
        square.transform.position = new Vector2(x, y);
        square.AddComponent<SpriteRenderer>().color = color;
        for (int i = 0; i < 3; i++)
            square.AddComponent<AudioSource>();
        OperationAddition script = square.AddComponent<OperationAddition>();
        script.operation = operation;
        script.controller = controllerObject;
        script.canvas = tile;
        script.tenCanvas = ten;
        script.snapForce = 100f;
        script.throwForce = 300f;
        script.seperationTime = 0.2f;
        return square;
    }

    /// <summary>Placeholder palette: red grows with x and green with y, so a picked colour tells its pixel.</summary>
    static Texture2D Palette(int width, int height)
    {
        Texture2D palette = new Texture2D(width, height);
        // Pixel (0, 0) is (0, 0, 0.5), and the far corner is (1, 1, 0.5). On a width of 101, x =
        // 50 gives red 0.5.
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                palette.SetPixel(x, y, new Color(x / (width - 1f), y / (height - 1f), 0.5f, 1f));
        return palette;
    }
}
