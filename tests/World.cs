/*
 * Base class that gives every test a fresh world. Its constructor deletes the saved prefs file,
 * registers the scenes and resets the host. Do runs text commands and fails on any reply starting
 * with cannot, no or unknown, and on any logged exception. The other helpers open scenes, find
 * objects and build trigger probes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time, each from a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    protected World()
    {
        File.Delete("PlayerPrefs.txt");
        Scenes.Register();
        Host.Reset();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.DoesNotMatch("^(cannot|no |unknown)", Program.Command(command));
        }
        Assert.DoesNotContain(Host.log, l => l.StartsWith("exception"));
    }

    /// <summary>
    /// Matches any log line that contains the text, not only an equal line.
    /// </summary>
    protected static bool Logged(string text) => Host.log.Any(l => l.Contains(text));

    protected static T Get<T>() where T : Component => Object.FindObjectOfType<T>();

    protected static void Menu()
    {
        Program.Open("game_loading");
        Program.Open("gamemenu");
        Do("wait 0.1");
    }

    /// <summary>
    /// The level that the level select would start, 0.1 s in.
    /// </summary>
    protected static gamemanager Level(int environment, int level = 2, float time = 60, int target = 3)
    {
        // The level number goes into all three environment level prefs and into that level's time
        // and target keys; level 2 writes time2 and L_car2.
        Do("pref environment " + environment, "pref grasslevel " + level, "pref snowlevel " + level, "pref desertlevel " + level,
            "pref time" + level + " " + time, "pref L_car" + level + " " + target);
        Program.Open("game_loading");
        Program.Open("scene_loading");
        Do("wait 0.1");
        return Get<gamemanager>();
    }

    /// <summary>
    /// Lanes are told apart by x position. This returns the first active truck2 on the lane and
    /// throws when there is none.
    /// </summary>
    protected static truck2 Car(float lane)
    {
        return Host.objects.Where(g => g.activeInHierarchy && g.transform.position.x == lane).Select(g => g.GetComponent<truck2>()).First(t => t != null);
    }

    /// <summary>
    /// Builds a bare trigger box with the given tag, placed where a tagged car or stop collider
    /// would be.
    /// </summary>
    protected static GameObject Probe(string tag, Vector3 at)
    {
        GameObject probe = new GameObject("Probe") { tag = tag };
        probe.transform.position = at;
        probe.AddComponent<BoxCollider>().isTrigger = true;
        return probe;
    }

    protected static string[] Shown(GameObject panel)
    {
        // Only direct children with an Image count, so the names come back in hierarchy order.
        return panel.transform.Cast<Transform>().Where(t => t.GetComponent<Image>() && t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }
}
