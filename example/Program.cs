// Does the engine's part for the scripts in src/, with the stand-in in stubs/UnityEngine: loads the
// scenes, sends the taps read from standard input, runs the frames, and prints what the scene shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Registration has to come first, because LoadLevel looks up the builder by name in Engine.scenes.
Scenes.Register();
Application.LoadLevel("menu");
// This first frame runs Start on the new scene's behaviours, and the menu's entry clips play,
// before the first print.
Engine.Frame();
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces make no empty words. A blank line leaves no words and is skipped with no
    // print.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "wait")
    {
        // "wait 3" runs three frames. A count of zero or below runs none but still prints.
        for (int i = int.Parse(words[1]); i > 0; i--)
        {
            Engine.Frame();
        }
    }
    else if (GameObject.Find(words[0]) is GameObject target)
    {
        // ElementAtOrDefault gives null when no value follows the method name. SendMessage
        // converts the value to the parameter's type.
        target.SendMessage(words[1], words.ElementAtOrDefault(2));
        Engine.Frame();
    }
    else
    {
        Console.WriteLine($"there is no {words[0]} in the scene");
    }
    Print();
}

static void Print()
{
    Console.WriteLine($"> {Application.loadedLevelName}, timeScale {Time.timeScale}, volume {AudioListener.volume}");
    foreach (GameObject o in Engine.objects.Where(o => o.activeSelf))
    {
        Transform t = o.transform;
        string shown = $"  {o.name} at ({t.position.x:0.##}, {t.position.y:0.##}) turned {t.rotation.angle:0.#}";
        if (o.GetComponent<TextMesh>() is TextMesh mesh)
        {
            shown += $" \"{mesh.text}\" {mesh.color}";
        }
        if (o.GetComponent<Text>() is Text text)
        {
            shown += $" \"{text.text}\" {text.color}";
        }
        if (o.GetComponent<Image>() is Image image)
        {
            shown += $" sprite {image.sprite?.name}";
        }
        // Clearing the list means each clip is shown once, on the first print after it played.
        if (o.GetComponent<AudioSource>() is AudioSource audio && audio.played.Count > 0)
        {
            shown += " played " + string.Join(" ", audio.played.Select(c => c.name));
            audio.played.Clear();
        }
        // This also matches the blue car, since AICarController derives from CarController.
        if (o.GetComponent<CarController>() is CarController car)
        {
            shown += car.plaing ? " playing" : " stopped";
        }
        Console.WriteLine(shown);
    }
}
