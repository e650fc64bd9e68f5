/*
 * Takes the engine's part on the stand-in engine: runs the frames from the first scene on and
 * hands in the player's input, typed one command a line and answered on a line each (see README).
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame advances game time by 0.02 s, so fifty frames make one second.
    /// </summary>
    public const float Step = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        Host.Reset();
        // Open runs one frame that only loads the scene at its end, so the scene's scripts get
        // Awake and Start on the first frame of the next command that runs one.
        Open("game_loading");
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame(Step);
    }

    public static string Command(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word[0])
            {
                case "wait":
                    float seconds = float.Parse(word[1], CultureInfo.InvariantCulture);
                    // Starting half a step in rounds the frame count to the nearest whole number:
                    // wait 0.1 runs frames at t 0.01, 0.03, 0.05, 0.07 and 0.09, five in all.
                    for (float t = Step / 2; t < seconds; t += Step)
                    {
                        Host.Frame(Step);
                    }
                    return "waited " + word[1] + " s";
                case "click":
                    GameObject target = GameObject.Find(word[1]);
                    if (!target)
                    {
                        return "no active object " + word[1];
                    }
                    Input.mousePosition = new Vector3(target.transform.position.x, target.transform.position.z, 0);
                    Input.buttonDown = 0;
                    Host.Frame(Step);
                    return "clicked " + word[1];
                case "key":
                    Input.keyDown = Enum.Parse<KeyCode>(word[1]);
                    Host.Frame(Step);
                    return "pressed " + word[1];
                case "button":
                    Component component = Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(word[1])).FirstOrDefault(c => c != null);
                    if (component == null)
                    {
                        return "no active " + word[1];
                    }
                    // A fourth word is passed as the method's one int argument. No frame runs
                    // here, so any effect shows only after the next command that runs one.
                    component.GetType().GetMethod(word[2]).Invoke(component, word.Length > 3 ? new object[] { int.Parse(word[3]) } : null);
                    return "called " + word[1] + "." + word[2];
                case "pref":
                    PlayerPrefs.SetFloat(word[1], float.Parse(word[2], CultureInfo.InvariantCulture));
                    PlayerPrefs.Save();
                    return "stored " + word[1] + " = " + word[2];
                case "show":
                    string[] shown = Host.objects.Where(g => g.name == word[1]).Select(g => g.name + (g.activeInHierarchy ? " active at " : " inactive at ")
                        + g.transform.position + (g.GetComponent<Text>() ? " text " + g.GetComponent<Text>().text : "")).ToArray();
                    return shown.Length > 0 ? string.Join("\n", shown) : "no object " + word[1];
            }
            return "unknown command " + word[0];
        }
        catch (Exception e)
        {
            // An empty line, a missing word, a bad number, an unknown key or method all land here
            // and get a one-line answer, so the run goes on.
            return "cannot do '" + line + "': " + e.GetBaseException().Message;
        }
    }
}
