/*
 * Plays the built scene as a player would, through Program.Command (which also prints the screen)
 * or direct Engine.Frame calls, then checks objects found by name and the GameController's fields.
 * xUnit makes a new GameTests for each test, so the constructor reloads scene 0 every time,
 * clearing all objects and pending timers. Copies spawned from prefabs carry "(Clone)" on the
 * root's name while their children keep plain names, which is how the tests tell spawned objects
 * from the scene's own. The time scale, the quit flag and playerprefs.txt outlive a test, so tests
 * that rely on a best score set it first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the start's scene 0 through the stand-in's frames; the stand-in holds one scene, so they run one at a time
public class GameTests
{
    private readonly GameController game;
    private readonly PlayerController player;

    public GameTests()
    {
        // The time scale is static and the quit test leaves it at 0; without this reset every
        // later frame would add no game time.
        Time.timeScale = 1f;
        Program.Load();
        game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        player = game.Player.GetComponent<PlayerController>();
    }

    private static List<GameObject> Find(string name)
    {
        // FindObjectsOfType returns only active objects, so the inactive prefabs never match.
        // Results come in creation order, which is why Last() picks the newest copy.
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == name).ToList();
    }

    private static int State(GameObject animation)
    {
        return animation.GetComponent<Animator>().GetInteger("State");
    }

    private float BalloonX => game.Player.transform.position.x;

    // Places a copy of a prefab from GameController's fields and runs a frame
    private static GameObject Place(GameObject prefab, float x, float y)
    {
        // The frame after Instantiate gives the copy its Awake, Start, first Update and trigger
        // contacts before the test looks.
        GameObject copy = Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);
        Engine.Frame();
        return copy;
    }

    [Fact]
    public void StartShowsTheHintAndDriftsCloudsDownToTheBottomDestroyer()
    {
        Program.Command("wait 3");
        List<GameObject> clouds = Find("Cloud 1(Clone)").Concat(Find("Cloud 2(Clone)")).ToList();
        // Three seconds, or 180 frames, are expected to bring 3 to 5 clouds, each scaled between
        // 0.3 and 0.9.
        Assert.InRange(clouds.Count, 3, 5);
        Assert.All(clouds, c => Assert.InRange(c.transform.localScale.x, 0.3f, 0.9f));
        Assert.True(game.handStart.activeSelf);
        Assert.Equal(0f, BalloonX);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.gameObject.tag == "Obstracle");

        GameObject cloud = clouds[0];
        float y = cloud.transform.position.y;
        Program.Command("wait 1");
        // 60 frames at a drift of 1.5 per second, checked to 3 decimals.
        Assert.Equal(y - 1.5f, cloud.transform.position.y, 3);
        // At -6.4 the cloud's 0.6-high box spans -6.7 to -6.1 and overlaps the bottom destroyer's
        // box from -7.5 to -6.5.
        cloud.transform.position = new Vector2(0f, -6.4f);
        Engine.Frame();
        Assert.DoesNotContain(cloud, Find(cloud.name));
    }

    [Fact]
    public void TapsFlipTheDriftAndTheViewSidesWrapTheBalloon()
    {
        Animator animator = game.Player.GetComponent<Animator>();
        Program.Command("tap");
        Assert.Equal("Balloon Right Animation", animator.playedState);
        Assert.Single(Find("Wind(Clone)"));
        Program.Command("wait 0.5");
        // The tap frame plus the 30 frames of "wait 0.5" make 31 frames at 2 per second: 31/60 × 2
        // ≈ 1.033.
        Assert.Equal(2f * 31 / 60, BalloonX, 3);
        Program.Command("tap");
        Assert.Equal("Balloon Left Animation", animator.playedState);
        Program.Command("wait 0.5");
        // The second tap reverses the drift, so 31 frames to the left cancel the 31 to the right.
        Assert.Equal(0f, BalloonX, 3);
        // The first wind has vanished, the second not yet
        Assert.Single(Find("Wind(Clone)"));

        game.Player.transform.position = new Vector2(2.9f, -3f);
        Engine.Frame();
        // One frame's drift to the left takes 2.9 to 2.9 - 2/60 ≈ 2.867, past the edge at 2.8. It
        // is expected to come back mirrored and scaled by 0.8, at about -2.293, without ending the
        // game.
        Assert.Equal(-0.8f * (2.9f - 2f / 60), BalloonX, 3);
        Assert.False(game.GetGameOver());
    }

    [Fact]
    public void ObstaclesComeAfterTheFirstTapAndKeepTheirDistance()
    {
        // Before the first tap, a placed obstacle is expected to hold still at y 2 for a full
        // second.
        GameObject early = Place(game.obstraclesType2[0], 0f, 2f);
        Program.Command("wait 1");
        Assert.Equal(2f, early.transform.position.y);
        // Removed so it cannot meet the balloon or count as a spawned obstacle later.
        Object.Destroy(early);

        Program.Command("tap");
        Program.Command("wait 0.1");
        Assert.False(game.handStart.activeSelf);
        GameObject gates = Assert.Single(Find("Gate Obstracle(Clone)"));
        Program.Command("wait 1.5");
        GameObject bricks = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name.StartsWith("Brick Obstracle")).gameObject;
        // Both groups drift at 5 per second, so 1.5 s between spawns puts the bricks 7.5 above the
        // gates.
        Assert.Equal(7.5f, bricks.transform.position.y - gates.transform.position.y, 2);

        // Turning parts turn
        Place(game.obstraclesType2[1], 0f, 20f);
        Transform turning = Find("Turning Brick").Last().transform;
        Program.Command("wait 0.5");
        Assert.True(turning.eulerAngles.z > 0f);

        // One spawned into the zone above another is moved 7.55 above it
        GameObject late = Place(game.obstraclesType2[0], 0f, bricks.transform.position.y + 3f);
        // Placed 3 above the bricks, inside the zone from 1 to 7 above them, it is expected to be
        // pushed up to 7.55.
        Assert.Equal(7.55f, late.transform.position.y - bricks.transform.position.y, 2);

        // The group's root has no box, but its gates at -6.6 span -6.8 to -6.4 and meet the bottom
        // destroyer, which is expected to take the whole group.
        gates.transform.position = new Vector2(0f, -6.6f);
        Engine.Frame();
        Assert.Empty(Find("Gate Obstracle(Clone)"));
    }

    [Fact]
    public void ColourChangerColoursTheBalloonAndSetsTheNextGates()
    {
        Program.Command("tap");
        Program.Command("wait 0.1");
        GameObject gates = Assert.Single(Find("Gate Obstracle(Clone)"));
        // At -3.5 the changer sits at -2.9 and overlaps the balloon at -3. The gates' y distance
        // of 0.5 equals the half-height sum (0.4 + 0.6) / 2, so under the strict test they do not
        // count, and only the changer is met.
        gates.transform.position = new Vector2(gates.transform.position.x, -3.5f);
        Engine.Frame();
        // Single checks that exactly one of the three colours was given.
        string colour = new[] { "Red", "Green", "Blue" }.Single(c => player.GetCurrentColor() == c.ToLower() + "Color");
        Assert.Equal(colour + " Balloon", GameObject.FindGameObjectWithTag("BalloonDefault").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Single(Find("Item Catch Sound(Clone)"));
        Assert.Empty(Find("Color Changer"));
        Assert.Equal("0", game.points.text);
        // The sign for the new colour is expected to rise for half a second and be gone by 1.1 s.
        GameObject sign = Assert.Single(Find(colour + " Sign(Clone)"));
        float y = sign.transform.position.y;
        Program.Command("wait 0.5");
        Assert.True(sign.transform.position.y > y);
        Program.Command("wait 0.6");
        Assert.Empty(Find(colour + " Sign(Clone)"));

        // The next gate group comes 2 to 5 obstacles on; each is taken away as it comes
        List<GameObject> Next(int frames)
        {
            var seen = new List<GameObject>();
            for (int frame = 0; frame < frames && seen.All(o => o.name != "Gate Obstracle(Clone)"); frame++)
            {
                Engine.Frame();
                foreach (GameObject obstracle in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.tag == "Obstracle").Except(seen).ToList())
                {
                    seen.Add(obstracle);
                    Object.Destroy(obstracle);
                }
            }
            return seen;
        }
        Object.Destroy(gates);
        // 480 frames are 8 s of game time.
        List<GameObject> next = Next(480);
        Assert.InRange(next.Count, 2, 5);
        Assert.Equal("Gate Obstracle(Clone)", next.Last().name);

        // A border that the count has already passed, as after a quit, brings the gate group next
        game.SetTemporaryObstracleCounterBorder(5);
        // 183 frames, just over 3 s, are expected to bring exactly two obstacles under a border of
        // 5.
        Assert.Equal(2, Next(183).Count);
        game.SetTemporaryObstracleCounterBorder(2);
        // With the border at 2, already behind the count, the very next obstacle is expected to be
        // a gate group.
        Assert.Equal("Gate Obstracle(Clone)", Assert.Single(Next(100)).name);
    }

    [Fact]
    public void GatesScoreTheDefaultColourAndTheBalloonsOwnAndEndTheGameAtAnother()
    {
        // Copied at x 2.8, the gates stand at 0, 2.8 and 5.6, so the red one meets the balloon at
        // x 0. At y -2.7 the gates overlap the balloon, while the changer at -2.1 does not.
        Place(game.obstraclesType1, 2.8f, -2.7f);
        Assert.Equal("1", game.points.text);
        Assert.Single(Find("Coin Sound(Clone)"));
        Assert.Single(Find("Red Sign(Clone)"));
        // Children keep their names in a copy, so this shows that the red gate the balloon met was
        // removed.
        Assert.Empty(Find("Red Gate"));

        player.SetCurrentColor("blueColor");
        // Copied at -2.8, the blue gate stands at 0, which is the balloon's own colour.
        Place(game.obstraclesType1, -2.8f, -2.7f);
        Assert.Equal("2", game.points.text);
        Assert.False(game.GetGameOver());
        // Copied at 0, the green gate meets the blue balloon.
        Place(game.obstraclesType1, 0f, -2.7f);
        Assert.Equal("2", game.points.text);
        Assert.True(game.GetGameOver());
    }

    [Fact]
    public void GameOverStopsPlayAndShowsTheScoreAndKeepsTheBest()
    {
        PlayerPrefs.SetInt("bestScore", 0);
        Program.Command("wait 1");
        Program.Command("tap");
        // Lined up on the balloon after its drift: the red gate scores 1, then the second brick
        // obstacle's left brick, 3 wide and centred on the balloon's x, hits it.
        Place(game.obstraclesType1, BalloonX + 2.8f, -2.7f);
        GameObject bricks = Place(game.obstraclesType2[1], BalloonX + 2.1f, -3f);
        Assert.True(game.GetGameOver());
        Program.Command("wait 0.3");
        Assert.Single(Find("Hit Sound(Clone)"));
        Assert.Empty(Find("Game Over Sound(Clone)"));
        Program.Command("wait 0.1");
        // The game-over sound is expected between 0.3 and 0.4 s after the hit.
        Assert.Single(Find("Game Over Sound(Clone)"));
        Assert.Equal(0.5f, game.Player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal("", game.points.text);
        Assert.Equal(1, State(game.gameOverAnimation));
        Assert.Equal("1", game.gameOverCurrentPoints.text);
        Assert.Equal("1", game.gameOverBestPoints.text);
        // PlayerPrefs here writes each SetInt to the file at once as key=value lines.
        Assert.Contains("bestScore=1", File.ReadAllLines("playerprefs.txt"));

        // Clouds, obstacles, steering and turning stop
        Transform cloud = Object.FindObjectsOfType<VerticalMoveController>()[0].transform;
        Transform turning = Find("Turning Brick").Last().transform;
        var before = (cloud.position.y, bricks.transform.position.y, turning.eulerAngles.z);
        // A tap still plays the right-hand animation, but over half a second nothing is expected
        // to move or turn.
        Program.Command("tap");
        Program.Command("wait 0.5");
        Assert.Equal("Balloon Right Animation", game.Player.GetComponent<Animator>().playedState);
        Assert.Equal(before, (cloud.position.y, bricks.transform.position.y, turning.eulerAngles.z));
    }

    [Fact]
    public void OutOfViewEndsTheGameOnlyAfterTheFirstTap()
    {
        // y 5.5 is above the view's top at 5.
        game.Player.transform.position = new Vector2(0f, 5.5f);
        Engine.Frame();
        Assert.False(game.GetGameOver());
        Program.Command("tap");
        // The single frame run by the tap command is enough to end the game.
        Assert.True(game.GetGameOver());
    }

    [Fact]
    public void QuitPausesAndNoCountsDownWhileTapsDoNotSteer()
    {
        Program.Command("tap");
        Program.Command("quit");
        Assert.Equal(1, State(game.quitAnimation));
        Assert.Equal(1, State(game.fadeOutAnimation));
        Program.Command("wait 0.5");
        // Half a second after quit the time scale is expected to be 0, so those frames add no game
        // time.
        Assert.Equal(0f, Time.timeScale);
        float x = BalloonX;
        Program.Command("tap");
        Assert.Equal("Balloon Right Animation", game.Player.GetComponent<Animator>().playedState);

        Program.Command("no");
        Assert.Equal(2, State(game.quitAnimation));
        // Each second of waiting is expected to lower the count by one while the balloon stays
        // where the pause left it.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Equal(count, game.quitCounterDown.text);
            Assert.Equal(x, BalloonX);
            Program.Command("wait 1");
        }
        Assert.Equal("", game.quitCounterDown.text);
        Assert.Equal(2, State(game.fadeOutAnimation));
        Program.Command("wait 0.1");
        // 0.1 s after the fade, the drift is expected to have resumed.
        Assert.True(BalloonX > x);

        Program.Command("yes");
        Assert.True(Engine.quitCalled);
    }

    [Fact]
    public void NoBeforeTheFirstTapSkipsTheCountdown()
    {
        Program.Command("quit");
        Program.Command("wait 1");
        Program.Command("no");
        // After a quit and then "no" before the first tap, there is no countdown text and the fade
        // goes straight to State 2. A tenth of a second later the quit press is expected to be
        // cleared.
        Assert.Equal("", game.quitCounterDown.text);
        Assert.Equal(2, State(game.fadeOutAnimation));
        Program.Command("wait 0.1");
        Assert.False(game.GetQuitButtonIsPressed());
    }

    [Fact]
    public void RestartBeginsANewGameAndALowerScoreLeavesTheBest()
    {
        PlayerPrefs.SetInt("bestScore", 5);
        // At x 2.3, the first brick obstacle's left brick, 2.6 wide, is centred on the balloon at
        // 0 and ends the game at 0 points.
        Place(game.obstraclesType2[0], 2.3f, -3f);
        Program.Command("wait 0.1");
        Assert.Equal("0", game.gameOverCurrentPoints.text);
        // A score of 0, below the stored 5, leaves the best board showing 5.
        Assert.Equal("5", game.gameOverBestPoints.text);

        Program.Command("restart");
        GameController restarted = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // A new controller after restart shows that the scene was built again.
        Assert.NotSame(game, restarted);
        Assert.Equal("0", restarted.points.text);
        Assert.True(restarted.handStart.activeSelf);
        Assert.False(restarted.GetGameOver());
        Assert.Equal(5, PlayerPrefs.GetInt("bestScore"));
    }
}
