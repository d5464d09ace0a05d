/*
 * Builds the menu and match scenes in code, standing in for the objects and wiring that the editor
 * would hold. Register only stores the builders; Application.LoadLevel runs one after dropping the
 * unkept objects, so every load gets fresh objects. Each new GameObject joins Engine.objects as it
 * is made, and the builders then set the fields that link components to one another. Spot, Child,
 * Body and Car share the placement, parenting and car setup. Animator clips are lambdas or methods
 * that run as animation events when their trigger is played in a later Update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How the scenes "menu" and "main" are built: the objects, fields and clips that the editor holds
/// in the game. The art is left out; sprites and sound clips are blank placeholders with a name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["menu"] = BuildMenu;
        Engine.scenes["main"] = BuildMain;
    }

    static void BuildMenu()
    {
        new GameObject("LevelModel").AddComponent<LevelModel>();
        new GameObject("ToGame").AddComponent<ToGame>();
        // The music prefab is an asset, not a scene object.
        GameObject music = new GameObject("Music") { tag = "Audio" };
        music.AddComponent<AudioSource>();
        // Taken out of Engine.objects, the music object is missed by Find, tag searches and the
        // frame loop, and is reached only through sound.audio.
        Engine.objects.Remove(music);
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.soundOnSprite = new Sprite { name = "soundOn" };
        sound.soundOffSprite = new Sprite { name = "soundOff" };
        sound.soundButton = new GameObject("SoundState").AddComponent<Image>();
        sound.audio = music;
    }

    static void BuildMain()
    {
        // Camera.main looks for this tag and then a Camera component, so both are needed for it to
        // find this object.
        GameObject camera = new GameObject("MainCamera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        GameManager game = camera.AddComponent<GameManager>();
        // Three spots on the x axis at 0, 8 and -8, with the ball on the centre one.
        game.centerPos = Spot("CenterPos", 0);
        game.rightPos = Spot("RightPos", 8);
        game.leftPos = Spot("LeftPos", -8);
        game.Ball = Body("Ball", game.centerPos, 0).transform;
        // Red at x 8 turned 90 has up = (-1, 0), and blue at -8 turned 270 has up = (1, 0), so
        // both cars face the centre.
        CarController red = Car<CarController>("RedCar", game.rightPos, 90);
        AICarController blue = Car<AICarController>("BlueCar", game.leftPos, 270);
        blue.ball = game.Ball;
        game.RedCar = red.transform;
        game.BlueCar = blue.transform;
        foreach (string button in new[] { "RButtonRed", "LButtonRed", "RButtonBlue", "LButtonBlue" })
        {
            // These buttons carry no components. They only have to exist so that they can be found
            // by name.
            new GameObject(button);
        }

        GameObject timer = new GameObject("LightTimer");
        timer.AddComponent<AudioSource>();
        TimerAudioPlay lights = timer.AddComponent<TimerAudioPlay>();
        lights.green = new AudioClip { name = "green" };
        lights.yellow = new AudioClip { name = "yellow" };
        lights.red = new AudioClip { name = "red" };
        Animator countdown = timer.AddComponent<Animator>();
        // Start queues the entry trigger and Update plays it in the same frame, so the lights
        // sound and both cars are let go on the scene's first frame.
        countdown.clips["RestartTimer"] = () =>
        {
            lights.PlayRed();
            lights.PlayYellow();
            lights.PlayGreen();
            red.GoPlay();
            blue.GoPlay();
        };
        countdown.entry = "RestartTimer";
        // As children of LightTimer, the score texts can be found by the path
        // "LightTimer/BlueScore".
        game.RScoreText = Child("RedScore", timer);
        game.LScoreText = Child("BlueScore", timer);

        game.darkPanel = new GameObject("DarkPanel").AddComponent<Animator>();
        game.darkPanel.clips["NewRound"] = game.NewRound;
        game.goalText = new GameObject("GoalText");
        game.goalText.AddComponent<Text>();
        GoalTextEvent goal = game.goalText.AddComponent<GoalTextEvent>();
        goal.darkPanel = game.darkPanel;
        Animator goalAnim = game.goalText.AddComponent<Animator>();
        goalAnim.clips["goal"] = goal.NextRound;
        goalAnim.clips["endGoal"] = goal.EndRound;

        GameObject pausePanel = new GameObject("PausePanel");
        pausePanel.AddComponent<Animator>();
        new GameObject("PauseManager").AddComponent<PauseManager>().pausePanel = pausePanel;

        // The intro plays once as the match opens; OutAnim takes it away when its state ends.
        Animator intro = new GameObject("Intro").AddComponent<Animator>();
        // The clip does nothing itself, but Update plays only triggers found in clips, so without
        // it OutAnim would never be told that the state ended.
        intro.clips["intro"] = () => { };
        intro.entry = "intro";
        intro.behaviours.Add(new OutAnim());
    }

    static Transform Spot(string name, float x)
    {
        GameObject spot = new GameObject(name);
        spot.transform.position = new Vector3(x, 0, 0);
        return spot.transform;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Setting the parent leaves localPosition at zero, so the child sits on its parent's
        // position.
        child.transform.parent = parent.transform;
        child.AddComponent<TextMesh>();
        return child;
    }

    /// <summary>
    /// A body on its spot, turned to face the given way, with a shadow child.
    /// </summary>
    static Rigidbody2D Body(string name, Transform spot, float facing)
    {
        GameObject body = new GameObject(name);
        // The position is set before the shadow is parented, and the shadow's zero offset puts it
        // on the body.
        body.transform.position = spot.position;
        // Euler keeps only the z angle.
        body.transform.rotation = Quaternion.Euler(0, 0, facing);
        GameObject shadow = new GameObject(name + "Shadow");
        shadow.transform.parent = body.transform;
        body.AddComponent<SpriteShadowController>().shadowSprite = shadow;
        return body.AddComponent<Rigidbody2D>();
    }

    static T Car<T>(string name, Transform spot, float facing) where T : CarController, new()
    {
        T car = Body(name, spot, facing).gameObject.AddComponent<T>();
        // Both cars get the same acceleration and steering, so the AI car differs from red only by
        // its Update.
        car.acceleration = 10;
        car.steering = 2;
        return car;
    }
}
