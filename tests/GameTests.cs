/*
 * Plays the game through the example's own scenes: each test starts from LoadLevel("menu"), most
 * of them reaching "main" through a tap on ToGame, then send messages and run frames and check
 * positions, texts, clips and scene names. Engine and Time keep their state in statics, so the
 * constructor registers the scenes again and resets the time scale, and each LoadLevel drops the
 * previous scene's objects. Tap mirrors the example's input loop: it sends a message and then runs
 * one frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the scenes as the example builds them, with taps and frames.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Scenes.Register();
        // A test that pauses can leave timeScale at 0, which would make Frame skip FixedUpdate and
        // the physics step.
        Time.timeScale = 1;
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    static void Tap(string name, string method, object value = null)
    {
        Find(name).SendMessage(method, value);
        Engine.Frame();
    }

    // From the menu into "main"; the tap's frame plays the countdown.
    static GameManager Match(string mode)
    {
        Application.LoadLevel("menu");
        // This frame runs Start on the menu's behaviours before the tap.
        Engine.Frame();
        Tap("ToGame", mode);
        return Camera.main.GetComponent<GameManager>();
    }

    [Fact]
    public void TheMenuPicksOneOrTwoPlayers()
    {
        Assert.Equal(1, Match("ToGame1P").players);
        // Find skips inactive objects, so blue's buttons are inactive or gone with one player.
        Assert.Null(Find("RButtonBlue"));
        Assert.Null(Find("LButtonBlue"));
        Assert.Equal(2, Match("ToGame2P").players);
        Assert.NotNull(Find("LButtonBlue"));
        Application.LoadLevel("menu");
        // No frame follows this LoadLevel, so SetPlayers runs before any Start of the menu. The
        // string "1" is converted to the parameter's type.
        Tap("LevelModel", "SetPlayers", "1");
        Tap("LevelModel", "StartGame");
        Assert.Equal(("main", 1), (Application.loadedLevelName, Camera.main.GetComponent<GameManager>().players));
    }

    [Fact]
    public void ACarDrivesForwardAndTurnsByItsButtons()
    {
        Match("ToGame2P");
        Rigidbody2D red = Find("RedCar").GetComponent<Rigidbody2D>();
        Frames(20);
        // Red starts at x 8 facing -x. After 20 steps of 0.02 it must be below 7.5, with y still 0
        // to four places.
        Assert.True(red.position.x < 7.5f);
        Assert.Equal(0, red.position.y, 4);
        Tap("RedCar", "LeftPressed");
        Frames(5);
        Tap("RedCar", "LeftReleased");
        // The angle is read on the release frame. It must stay put for five more frames, and being
        // above 90 shows that the left button raises the angle.
        float turned = red.rotation;
        Frames(5);
        Assert.True(turned > 90);
        Assert.Equal(turned, red.rotation);
        // Backing up, the same button turns the other way.
        red.velocity = red.GetRelativeVector(Vector2.up) * -5;
        Tap("RedCar", "LeftPressed");
        Assert.True(red.rotation < turned);
        Find("RedCar").GetComponent<CarController>().StopPlay();
        // Fifty frames of 0.02 is one second of physics after StopPlay.
        Frames(50);
        Assert.True(red.velocity.magnitude < 0.01f);
    }

    [Fact]
    public void TheComputerDrivesBlueAtTheBallOnlyWithOnePlayer()
    {
        Match("ToGame1P");
        Transform blue = Find("BlueCar").transform, ball = Find("Ball").transform;
        // Blue at (-8, 0) faces (1, 0), and toBall is (8, 4), so side = 1*4 - 0*8 = 4 > 0 and the
        // AI presses left, turning above 270.
        ball.position = new Vector3(0, 4, 0);
        // The starting distance is sqrt(64 + 16), about 8.94.
        float distance = Vector2.Distance(blue.position, ball.position);
        Frames(40);
        Assert.True(blue.rotation.angle > 270);
        Assert.True(Vector2.Distance(blue.position, ball.position) < distance - 2);

        Match("ToGame2P");
        blue = Find("BlueCar").transform;
        Find("Ball").transform.position = new Vector3(0, 4, 0);
        Frames(20);
        // With two players the AI's Update returns at once, so the angle stays exactly 270.
        Assert.Equal(270, blue.rotation.angle);
        Tap("BlueCar", "RightPressed");
        Frames(5);
        Assert.True(blue.rotation.angle < 270);
    }

    [Fact]
    public void GoalsScoreForTheirSideAndTheFifthWins()
    {
        GameManager game = Match("ToGame1P");
        Text goal = Find("GoalText").GetComponent<Text>();
        Tap("MainCamera", "AddPoint", "r");
        // The "r" point counts for blue, in the blue score text and the goal message.
        Assert.Equal("1", Find("LightTimer/BlueScore").GetComponent<TextMesh>().text);
        Assert.Equal(("BLUE IS AWESOME", Color.blue), (goal.text, goal.color));
        // Red is stopped until the next round, so this counts nothing.
        Tap("MainCamera", "AddPoint", "l");
        Assert.Equal(0, game.rScore);
        for (int i = 1; i <= 5; i++)
        {
            // Three frames pass before each red goal. The fifth shows RED WIN! and leaves for the
            // menu.
            Frames(3);
            Tap("MainCamera", "AddPoint", "l");
            Assert.Equal(i.ToString(), game.RScoreText.GetComponent<TextMesh>().text);
            Assert.Equal(Color.red, goal.color);
        }
        Assert.Equal("RED WIN!", goal.text);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void ANewRoundPutsEverythingBackAndCountsIn()
    {
        GameManager game = Match("ToGame2P");
        Frames(20);
        Tap("MainCamera", "AddPoint", "l");
        AudioSource timer = Find("LightTimer").GetComponent<AudioSource>();
        // Clearing the clips here leaves only the new round's countdown to be checked.
        timer.played.Clear();
        Frames(2);
        Assert.Equal(new[] { "red", "yellow", "green" }, timer.played.Select(c => c.name));
        Assert.Equal(game.centerPos.position, game.Ball.position);
        Assert.Equal(game.rightPos.position, game.RedCar.position);
        Assert.Equal(game.leftPos.position, game.BlueCar.position);
        Assert.Equal((90f, 270f), (game.RedCar.rotation.angle, game.BlueCar.rotation.angle));
        Assert.All(new[] { game.Ball, game.RedCar, game.BlueCar }, t => Assert.Equal(Vector2.zero, t.GetComponent<Rigidbody2D>().velocity));
        // The red score text is left fully transparent after the new round.
        Assert.Equal(new Color(0, 0, 0, 0), game.RScoreText.GetComponent<TextMesh>().color);
    }

    [Fact]
    public void PauseFreezesTheCarsAndThePanelLoadsItsScene()
    {
        Match("ToGame2P");
        Transform red = Find("RedCar").transform;
        Tap("PauseManager", "OnPauseGame");
        Vector3 frozen = red.position;
        Frames(5);
        // With timeScale 0, Frame skips the physics step, so the car does not move.
        Assert.Equal(frozen, red.position);
        Assert.True(Find("PausePanel").GetComponent<Animator>().GetBool("pause"));
        Tap("PauseManager", "OnResumeGame");
        // The resume tap's own frame is enough to move the car.
        Assert.NotEqual(frozen, red.position);
        Tap("PauseManager", "OnPauseGame");
        Tap("PauseManager", "OnRestartGame");
        // Restarting and exiting each load a scene and leave timeScale at 1.
        Assert.Equal(("main", 1f), (Application.loadedLevelName, Time.timeScale));
        Tap("PauseManager", "OnPauseGame");
        Tap("PauseManager", "ExitToMainMenu");
        Assert.Equal(("menu", 1f), (Application.loadedLevelName, Time.timeScale));
    }

    [Fact]
    public void TheSoundButtonMutesAndTheMusicIsMadeOnce()
    {
        Application.LoadLevel("menu");
        Tap("SoundManager", "ButtonSoundOnOff");
        Image state = Find("SoundState").GetComponent<Image>();
        Assert.Equal(("soundOff", 0f), (state.sprite.name, AudioListener.volume));
        Tap("SoundManager", "ButtonSoundOnOff");
        Assert.Equal(("soundOn", 1f), (state.sprite.name, AudioListener.volume));
        Tap("ToGame", "ToGame2P");
        Application.LoadLevel("menu");
        Engine.Frame();
        // After a trip to the match and back, exactly one active object has the tag "Audio".
        Assert.Single(GameObject.FindGameObjectsWithTag("Audio"));
    }

    [Fact]
    public void TheMatchOpensWithTheLightsAndTheIntro()
    {
        Match("ToGame2P");
        Assert.Equal(new[] { "red", "yellow", "green" }, Find("LightTimer").GetComponent<AudioSource>().played.Select(c => c.name));
        // After the intro's clip ends, Find no longer sees the Intro object.
        Assert.Null(Find("Intro"));
        Vector3 shadow = Find("RedCarShadow").transform.position;
        // The shadow sits at x 8.16 and z 0.5, offset from red's spot at x 8.
        Assert.Equal(8.16f, shadow.x, 4);
        Assert.Equal(0.5f, shadow.z);
    }
}
