// The start: does the Unity player's part. Builds scene 0 in code and runs its frames on commands typed one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds scene 0 and prints the screen once before any frame has run, so no Awake or Start has
    /// been called yet. After that, each typed line becomes a command until input ends or
    /// Application.Quit has raised Engine.quitCalled.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.WriteLine(Screen());
        string line;
        // The quit flag is tested before ReadLine, so after a command that leads to
        // Application.Quit the loop ends without waiting for one more line.
        while (!Engine.quitCalled && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    // Registers scene 0 and loads it, as the player does at launch
    public static void Load()
    {
        Engine.AddScene(0, BuildScene);
        SceneManager.LoadScene(0);
    }

    // Runs one typed command, then shows the screen
    public static void Command(string line)
    {
        // Empty entries are dropped, so doubled spaces are harmless. A blank line gives no words,
        // FirstOrDefault gives null and the default case prints the help.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The controller is fetched before the command runs, so the button cases act on the scene
        // as it was; Screen looks it up again afterwards.
        GameController game = Game();
        switch (words.FirstOrDefault())
        {
            case "tap":
                // The click only arms the next frame, and that frame runs at once, so a tap costs
                // exactly one frame of game time.
                Engine.Click();
                Engine.Frame();
                break;
            // Runs Math.Round(seconds × 60) frames: "wait 0.5" runs 30 and "wait 3" runs 180,
            // while "wait 0.001" rounds to 0 and runs none. A non-number or a wrong count of words
            // falls to the help. Each frame adds Time.timeScale / 60 to game time, so with the
            // time scale at 0 the frames run but the clock stands still.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                for (int i = 0; i < Math.Round(seconds * 60f); i++)
                {
                    Engine.Frame();
                }
                break;
            // The UI buttons
            case "quit":
                // The button commands call the controller directly and run no frame, so anything
                // they start only moves in later frames.
                game.QuitGame();
                break;
            case "no":
                game.NoQuitGame();
                break;
            case "yes":
                game.RealQuit();
                break;
            case "restart":
                game.RestartGame();
                break;
            default:
                Console.WriteLine("commands: tap, wait S (seconds), quit, no, yes, restart");
                // Returns without printing the screen, since nothing ran.
                return;
        }
        Console.WriteLine(Screen());
    }

    // One line of what the screen shows
    private static string Screen()
    {
        // Every value is read fresh from the objects found now, so after a restart the line shows
        // the rebuilt scene.
        GameController game = Game();
        Vector3 balloon = game.Player.transform.position;
        string color = game.Player.GetComponent<PlayerController>().GetCurrentColor();
        // The balloon's sprite is read from its child tagged BalloonDefault, because the balloon's
        // own SpriteRenderer is given no sprite in BuildScene.
        string sprite = GameObject.FindGameObjectWithTag("BalloonDefault").GetComponent<SpriteRenderer>().sprite.name;
        // Lists root objects only, by their own position, so a gate group counts once as its root
        // and never by its gates. The inactive Prefabs holder and everything under it are skipped,
        // because FindObjectsOfType returns only active objects. Equal names are grouped, so three
        // cloud copies show as "Cloud 1(Clone) x3".
        var inView = UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => t.parent == null && Math.Abs(t.position.x) <= 2.8f && Math.Abs(t.position.y) <= 5f)
            .GroupBy(t => t.gameObject.name)
            .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        // The board, quit and fade entries print each Animator's integer State, which reads 0
        // until something sets it.
        return $"t {Time.time:0.00} | balloon ({balloon.x:0.00}, {balloon.y:0.00}) {color} {sprite} | points '{game.points.text}' | hint {(game.handStart.activeSelf ? "shown" : "hidden")}"
            + $" | board {State(game.gameOverAnimation)} score '{game.gameOverCurrentPoints.text}' best '{game.gameOverBestPoints.text}'"
            + $" | quit {State(game.quitAnimation)} fade {State(game.fadeOutAnimation)} countdown '{game.quitCounterDown.text}' | in view: {string.Join(", ", inView)}";
    }

    private static int State(GameObject animation)
    {
        return animation.GetComponent<Animator>().GetInteger("State");
    }

    /// <summary>
    /// Looked up by tag on every call rather than kept, because a scene load clears all objects and
    /// builds a new controller.
    /// </summary>
    private static GameController Game()
    {
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    // Makes an object with a name, tag, parent, position and collider size
    private static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float width = 0f, float height = 0f, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        // The parent is set before the position, and the position setter subtracts the parent's
        // world position, so x and y are world coordinates. For example, Balloon Default is made
        // at y -3 under the balloon at y -3, gets a local offset of 0 and then follows the
        // balloon.
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector2(x, y);
        // Only a positive width adds a box collider, width by height round the position; a width
        // of 0 means no collider.
        if (width > 0f)
        {
            obj.AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        return obj;
    }

    // A short-lived object: a sound, a sign or the wind
    private static GameObject ShortLived(string name, GameObject parent, float y, float seconds)
    {
        GameObject obj = Make(name, parent, 0f, y);
        obj.AddComponent<DestroyByTimeController>().destroyTime = seconds;
        return obj;
    }

    // Scene 0; the view is x from -2.8 to 2.8, y from -5 to 5
    private static void BuildScene()
    {
        // All fields are filled here in code before the first frame, which is when the engine
        // calls Awake and Start.
        GameController game = Make("Game Controller", tag: "GameController").AddComponent<GameController>();

        // Prefabs wait under an inactive holder
        GameObject prefabs = Make("Prefabs");
        // Inactive, so its children are inactive in hierarchy: they get no Update and no trigger
        // contacts, and they are not found by tag or type. Copies made with Instantiate have no
        // parent and keep the child's own active flag, so they do run.
        prefabs.SetActive(false);
        game.hitSound = ShortLived("Hit Sound", prefabs, 0f, 1f);
        game.gameOverSound = ShortLived("Game Over Sound", prefabs, 0f, 1f);
        game.coinSound = ShortLived("Coin Sound", prefabs, 0f, 1f);
        game.itemCatchSound = ShortLived("Item Catch Sound", prefabs, 0f, 1f);
        // The same three signs, in red, green, blue order, go to every gate and to the colour
        // changer.
        GameObject[] signs = new[] { "Red Sign", "Green Sign", "Blue Sign" }.Select(name =>
        {
            GameObject sign = ShortLived(name, prefabs, 0f, 1f);
            sign.AddComponent<UpMoveController>().speed = 1f;
            return sign;
        }).ToArray();
        game.clods = new[] { "Cloud 1", "Cloud 2" }.Select(name =>
        {
            // Each cloud has a 1 by 0.6 box; the tests expect 1.5 to be the distance drifted per
            // second.
            GameObject cloud = Make(name, prefabs, 0f, 0f, 1f, 0.6f);
            cloud.AddComponent<SpriteRenderer>();
            cloud.AddComponent<VerticalMoveController>().movementSpeed = 1.5f;
            return cloud;
        }).ToArray();

        // Obstacles drift down at 5, with a zone from 1 to 7 above them
        GameObject Obstracle(string name)
        {
            GameObject obstracle = Make(name, prefabs, tag: "Obstracle");
            obstracle.AddComponent<VerticalMoveController>().movementSpeed = 5f;
            // Made at world y 4 while the obstacle prefab sits at 0, so its local offset is 4 and
            // it travels with every copy. Its width of 8.4 is the 5.6-wide view plus 1.4 on each
            // side.
            Make("Destroyer In The Obstracle", obstracle, 0f, 4f, 8.4f, 6f).AddComponent<DestroyInObstracleController>();
            return obstracle;
        }
        GameObject Brick(GameObject obstracle, string name, float x, float width)
        {
            GameObject brick = Make(name, obstracle, x, 0f, width, 0.5f);
            brick.AddComponent<BrickObstracleController>();
            return brick;
        }

        // The gate group: three gates across the view, the colour changer just above them
        game.obstraclesType1 = Obstracle("Gate Obstracle");
        // Each gate is 2.8 wide, so together they cover -4.2 to -1.4, -1.4 to 1.4 and 1.4 to 4.2.
        // That leaves no gap, so a balloon anywhere across the view meets one gate, and the outer
        // two stand half outside the view.
        foreach (var (name, x) in new[] { ("Red Gate", -2.8f), ("Green Gate", 0f), ("Blue Gate", 2.8f) })
        {
            Make(name, game.obstraclesType1, x, 0f, 2.8f, 0.4f).AddComponent<ColorObstracleController>().signs = signs;
        }
        // The changer sits 0.6 above the gates with a box reaching 0.4 to 0.8 above their centre,
        // so as the group comes down it reaches the balloon before the gates do.
        ColorChangerController changer = Make("Color Changer", game.obstraclesType1, 0f, 0.6f, 8.4f, 0.4f).AddComponent<ColorChangerController>();
        // These sprites carry only a name; Screen and the tests tell the colours apart by these
        // names.
        changer.redSprite = new Sprite { name = "Red Balloon" };
        changer.greenSprite = new Sprite { name = "Green Balloon" };
        changer.blueSprite = new Sprite { name = "Blue Balloon" };
        changer.colorSigns = signs;

        // Brick obstacles with a gap in the middle; the second one's right part turns
        GameObject bricks1 = Obstracle("Brick Obstracle 1");
        // Each brick is 0.5 high and centred on x: at -2.3 and 2.3 with width 2.6 they cover -3.6
        // to -1.0 and 1.0 to 3.6, leaving a gap 2 wide.
        Brick(bricks1, "Brick", -2.3f, 2.6f);
        Brick(bricks1, "Brick", 2.3f, 2.6f);
        GameObject bricks2 = Obstracle("Brick Obstracle 2");
        // Width 3 at -2.1 and 2.1 covers -3.6 to -0.6 and 0.6 to 3.6, leaving a narrower gap of
        // 1.2.
        Brick(bricks2, "Brick", -2.1f, 3f);
        Brick(bricks2, "Turning Brick", 2.1f, 3f).AddComponent<RotateController>();
        game.obstraclesType2 = new[] { bricks1, bricks2 };

        // The balloon starts at (0, -3) with a 0.5 by 0.6 box, which is the box that the gates,
        // bricks and changer meet.
        GameObject balloon = Make("Balloon", null, 0f, -3f, 0.5f, 0.6f, "Player");
        PlayerController player = balloon.AddComponent<PlayerController>();
        player.ballonSpeed = 2f;
        player.wind = ShortLived("Wind", prefabs, -4f, 0.5f);
        balloon.AddComponent<Animator>();
        balloon.AddComponent<SpriteRenderer>();
        // A gravity scale of 0 keeps the balloon from falling, since the engine's frame pulls down
        // only bodies with a positive gravity scale.
        balloon.AddComponent<Rigidbody2D>().gravityScale = 0f;
        game.Player = balloon;

        // The balloon's sprite: wraps round at a side before the border check looks
        GameObject balloonDefault = Make("Balloon Default", balloon, 0f, -3f, tag: "BalloonDefault");
        balloonDefault.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Default Balloon" };
        balloonDefault.AddComponent<VisibilityController>().Player = balloon;
        DestroyOnTouchBorderController border = balloonDefault.AddComponent<DestroyOnTouchBorderController>();
        border.playerController = player;
        border.gameController = game;

        game.handStart = Make("Hand Start", null, 0f, -1.5f);
        // Its box spans y -7.5 to -6.5, wholly below the view's bottom at -5, so objects are
        // touched only after they have left the view.
        Make("Bottom Destroyer", null, 0f, -7f, 10f, 1f).AddComponent<DestroyController>();

        // The UI
        GameObject canvas = Make("Canvas");
        Text Label(string name, string text)
        {
            Text label = Make(name, canvas).AddComponent<Text>();
            label.text = text;
            return label;
        }
        GameObject Board(string name)
        {
            GameObject board = Make(name, canvas);
            board.AddComponent<Animator>();
            return board;
        }
        game.points = Label("Points", "0");
        game.gameOverCurrentPoints = Label("Game Over Points", "");
        game.gameOverBestPoints = Label("Game Over Best Points", "");
        game.quitCounterDown = Label("Quit Counter Down", "");
        game.gameOverAnimation = Board("Game Over Board");
        game.quitAnimation = Board("Quit Dialog");
        game.fadeOutAnimation = Board("Fade Out");
    }
}
