using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scene that example/ builds and drives it with the start's commands.
/// </summary>
static class Play
{
    public static void Load()
    {
        UnityEngine.Random.InitState(7);
        GameScene.Load();
    }

    public static void Round()
    {
        Load();
        Run("button Play");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal("", Host.Run(command));
        }
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static float Bar => GameObject.Find("Blood Bar").GetComponent<Image>().fillAmount;

    public static bool Playing(string source)
    {
        return GameObject.Find(source).GetComponent<AudioSource>().isPlaying;
    }

    public static bool On(string button)
    {
        return GameObject.Find(button).GetComponent<Button>().interactable;
    }

    public static Monk[] Monks => GameObject.Find("Temple").GetComponentsInChildren<Monk>();

    public static Monk Infiltrator => GameObject.Find("Infiltrator").GetComponent<Monk>();

    public static string State(Component component)
    {
        return component.GetComponent<Animator>().state;
    }

    public static bool Marked(Monk monk)
    {
        return monk.GetComponentInChildren<SuspicionMarker>(true).GetComponent<Renderer>().enabled;
    }

    public static void Click(string button, Component target)
    {
        Vector3 at = target.transform.position;
        Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1} {2}", button, at.x, at.y));
    }

    /// <summary>
    /// Walks the infiltrator along x, then along y, at its speed of 3 units a second.
    /// </summary>
    public static void Walk(float x, float y)
    {
        Vector3 from = Infiltrator.transform.position;
        Run(Key(x - from.x, "D", "A"), Key(y - from.y, "W", "S"));
    }

    private static string Key(float delta, string forward, string back)
    {
        return string.Format(CultureInfo.InvariantCulture, "key {0} {1}", delta > 0 ? forward : back, Math.Abs(delta) / 3);
    }
}
