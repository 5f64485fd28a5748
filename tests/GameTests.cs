/*
 * Drives the game end to end through the Play helpers: each test loads the menus or starts a
 * round, issues text commands such as button presses, key holds, clicks and waits, and then checks
 * the panels shown, the sounds playing, the monks' positions and states, and the bar. Commands run
 * in the order given, and waits advance time, so timed effects can be checked just before and just
 * after their delay. Monks, Infiltrator and Bar are read again after each step because commands
 * can destroy or replace the objects returned earlier.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test for each thing the game does, played through the start's commands.
/// </summary>
public class GameTests
{
    [Fact]
    public void MenusCreditsTutorialAndPlay()
    {
        // Load leaves the game at the main menu with the intro music playing, which is where the
        // remaining steps navigate from.
        Load();
        Assert.True(Shown("Main Menu"));
        Assert.True(Playing("Intro Music"));
        Run("button Credits");
        Assert.True(Shown("Credits Menu"));
        Assert.False(Shown("Main Menu"));
        Run("button Back");
        Assert.True(Shown("Main Menu"));
        Assert.False(Shown("Credits Menu"));

        // The first Next moves the tutorial from page 1 to page 2; two more Nexts leave the
        // tutorial and start play, which spawns the 66 monks.
        Run("button Tutorial", "button Next");
        Assert.False(Shown("Page 1"));
        Assert.True(Shown("Page 2"));
        Run("button Next", "button Next");
        Assert.True(Shown("In-Game Menu"));
        Assert.False(Shown("Tutorial Menu"));
        Assert.True(Playing("Scene Music"));
        Assert.False(Playing("Intro Music"));
        Assert.Equal(66, Monks.Length);
    }

    [Fact]
    public void RoundSpawnsAFreshCrowdAndLeavingClearsIt()
    {
        Round();
        Monk[] crowd = Monks;
        Assert.Equal(66, crowd.Length);
        // Of the 66 monks, 65 are crowd monks with NPC on, PC off and no Rigidbody2D; the one left
        // is the infiltrator checked below, so 65 + 1 = 66.
        Assert.Equal(65, crowd.Count(m => m.GetComponent<NPC>().enabled && !m.GetComponent<PC>().enabled && m.GetComponent<Rigidbody2D>() == null));
        Assert.True(Infiltrator.GetComponent<PC>().enabled);
        Assert.False(Infiltrator.GetComponent<NPC>().enabled);
        Assert.NotNull(Infiltrator.GetComponent<Rigidbody2D>());
        // Every monk spawns inside x from -10 to 10 and y from -6 to 6, unmarked, and the crowd
        // uses exactly four colours.
        Assert.All(crowd, m => Assert.InRange(m.transform.position.x, -10, 10));
        Assert.All(crowd, m => Assert.InRange(m.transform.position.y, -6, 6));
        Assert.All(crowd, m => Assert.False(Marked(m)));
        Assert.Equal(4, crowd.Select(m => m.color).Distinct().Count());

        // Accusing the infiltrator ends the round so that Back leads out; leaving destroys every
        // monk, which Unity's overloaded == reports as null on the old references.
        Click("left", Infiltrator);
        Run("button Back");
        Assert.All(crowd, m => Assert.True(m == null));
        Run("button Play");
        Assert.Equal(66, Monks.Length);
        Assert.Empty(Monks.Intersect(crowd));
    }

    /// <summary>
    /// Each row gives the order button, the ritual the crowd must switch to, the lich state the
    /// order triggers at once, the order's sound and the sound the crowd makes once it obeys.
    /// </summary>
    [Theory]
    [InlineData("Sorting", typeof(SortingRitual), "lichEvo1", "sfx_spostamento_colore (1)", "sfx_mormorio_adepti (1)")]
    [InlineData("Marching", typeof(MarchingRitual), "lichEvo2", "sfx_spostamento_libero (1)", "sfx_fruscio_tonache_adepti (1)")]
    [InlineData("Whirling", typeof(WhirlingRitual), "lichEvo1", "sfx_spostamento_quadrato (1)", "sfx_fruscio_tonache_adepti (1)")]
    [InlineData("Kneel", typeof(TorchRitual), "lichEvo2", "sfx_ordine_inginocchiamento (1)", "sfx_inginocchiamento (1)")]
    [InlineData("Torch", typeof(GenuflexionRitual), "lichEvo1", "sfx_ordine_alzata_fiaccola (1)", "sfx_alzata_fiaccola (1)")]
    public void OrderMovesBarAndLichAtOnceAndTheMonksAfterTheDelay(string button, Type ritual, string evolution, string order, string crowd)
    {
        Round();
        Run("button " + button);
        Assert.True(Playing(order));
        // Comparing against 0.1 shows that the order moved the bar at once rather than after the
        // delay.
        Assert.NotEqual(0.1f, Bar);
        Lich lich = GameObject.Find("Lich").GetComponent<Lich>();
        Assert.Equal(evolution, State(lich));
        // After 1.5 seconds the lich is idle again but no monk has a ritual on; after another 1.5,
        // 3 seconds in all, the crowd sound plays and each monk but the infiltrator has exactly
        // one ritual on, of the row's type.
        Run("wait 1.5");
        Assert.Equal("idle", State(lich));
        Assert.DoesNotContain(Monks, m => m.GetComponents<Ritual>().Any(r => r.enabled));
        Assert.False(Playing(crowd));

        Run("wait 1.5");
        Assert.True(Playing(crowd));
        foreach (Monk monk in Monks.Where(m => m != Infiltrator))
        {
            Assert.Equal(ritual, monk.GetComponents<Ritual>().Single(r => r.enabled).GetType());
        }
        Assert.DoesNotContain(Infiltrator.GetComponents<Ritual>(), r => r.enabled);
    }

    [Fact]
    public void OrdersLockTheButtonsUntilTheirTimeIsOver()
    {
        string[] buttons = { "Sorting", "Marching", "Whirling", "Kneel", "Torch" };
        Round();
        Run("button Sorting");
        // Sorting locks all five buttons, so pressing Marching changes nothing; 9.8 + 0.2 = 10
        // seconds after Sorting, every button except Sorting is on again.
        Assert.DoesNotContain(buttons, On);
        Run("button Marching", "wait 9.8");
        Assert.DoesNotContain(buttons, On);
        Run("wait 0.2");
        Assert.Equal(new[] { false, true, true, true, true }, buttons.Select(On));

        // Kneel locks all five again, and 2 seconds later every button, Sorting included, is on.
        Run("button Kneel");
        Assert.DoesNotContain(buttons, On);
        Run("wait 2");
        Assert.All(buttons, b => Assert.True(On(b)));
    }

    [Fact]
    public void InfiltratorWalksOneAxisAtATimeStopsAtTheEdgeAndPrays()
    {
        Round();
        Vector3 start = Infiltrator.transform.position;
        // Holding S for 0.5 seconds moves the infiltrator down by 1.5 in y only, which is 3 units
        // per second held; x stays exactly where it was.
        Run("key S 0.5");
        Assert.Equal("downWalking", State(Infiltrator));
        Run("wait 1");
        Assert.Equal("idle", State(Infiltrator));
        Assert.Equal(start.x, Infiltrator.transform.position.x);
        Assert.Equal(start.y - 1.5f, Infiltrator.transform.position.y, 0.01f);

        // Ten seconds of D would carry it well past the edge, yet it halts just inside x = 10; X
        // then plays genuflection and Z plays searching.
        Run("key D 10");
        Assert.InRange(Infiltrator.transform.position.x, 9.9f, 10f);
        Run("key X 0.1");
        Assert.Equal("genuflection", State(Infiltrator));
        Run("key Z 0.1");
        Assert.Equal("searching", State(Infiltrator));
    }

    [Fact]
    public void AccusingTheInfiltratorExposesItAndEndsTheRound()
    {
        Round();
        Monk exposed = Infiltrator;
        // Accusing the infiltrator removes every other monk; the exposed one stays in Monks with
        // Monk and PC disabled, and the player2Win panel shows.
        Click("left", exposed);
        Assert.Equal(new[] { exposed }, Monks);
        Assert.False(exposed.enabled);
        Assert.False(exposed.GetComponent<PC>().enabled);
        Assert.True(Shown("player2Win"));
    }

    [Fact]
    public void AccusingAnInnocentCostsAndRemovesItThenAccusationsWaitForTheBar()
    {
        Round();
        Monk innocent = GameObject.Find("Monk #1").GetComponent<Monk>();
        // A wrong accusation deactivates the innocent, shows a message for less than 3 seconds,
        // plays the error sound and drops the bar to 0.001.
        Click("left", innocent);
        Assert.False(innocent.gameObject.activeSelf);
        Assert.True(Shown("Message Text"));
        Assert.True(Playing("sfx_error (1)"));
        Assert.Equal(0.001f, Bar);
        Run("wait 3");
        Assert.False(Shown("Message Text"));

        Monk next = GameObject.Find("Monk #2").GetComponent<Monk>();
        // With the bar that low, left clicks on Monk #2, on the infiltrator and at point 10, 6.5
        // change nothing: 65 monks remain and no panel shows. A right click still marks, and only
        // that one monk.
        Click("left", next);
        Click("left", Infiltrator);
        Run("click left 10 6.5");
        Assert.Equal(65, Monks.Length);
        Assert.False(Shown("Message Text"));
        Assert.False(Shown("Win Menu"));

        Click("right", next);
        Assert.True(Marked(next));
        Assert.Single(Monks, Marked);
    }

    [Fact]
    public void StolenRelicVanishesAndMarksTheSevenNearestMonks()
    {
        Round();
        GameObject relic = GameObject.Find("Relic 1");
        // Standing at -7, 4 takes Relic 1, which vanishes a second later; 2 seconds after that the
        // 7 monks nearest the infiltrator are marked, and 15 seconds later every mark is gone.
        Walk(-7, 4);
        Assert.True(relic.activeSelf);
        Run("wait 1");
        Assert.False(relic.activeSelf);
        Assert.DoesNotContain(Monks, Marked);
        Run("wait 2");
        Monk[] nearest = Monks.OrderBy(m => Vector3.Magnitude(m.transform.position - Infiltrator.transform.position)).ToArray();
        Assert.All(nearest.Take(7), m => Assert.True(Marked(m)));
        Assert.DoesNotContain(nearest.Skip(7), Marked);
        Run("wait 15");
        Assert.DoesNotContain(Monks, Marked);

        // Walking on to 7, -4 and then 0, -5 ends the round as player1Win with the good outro.
        Walk(7, -4);
        Walk(0, -5);
        Run("wait 1");
        Assert.True(Shown("player1Win"));
        Assert.True(Playing("Outro Music Good"));
    }

    [Fact]
    public void BarRisesStepByStepDriftsAndCompletesTheRitual()
    {
        Round();
        Run("button Sorting");
        // Sorting lifts the bar from 0.1 to 0.105 at once; it then settles near 0.2 and drifts by
        // 0.0002 per step, so 25 steps give 0.205 and 625 steps give 0.325, with 0.006 allowed for
        // frame timing.
        Assert.Equal(0.105f, Bar, 0.0001f);
        Run("wait 0.4");
        Assert.Equal(0.2f + 0.0002f * 25, Bar, 0.006f);
        Run("wait 10");
        Assert.Equal(0.2f + 0.0002f * 625, Bar, 0.006f);
        // Another 60 seconds fill the bar, which completes the ritual, shows the demon and plays
        // the evil outro.
        Run("wait 60");
        Assert.True(Shown("complete"));
        Assert.True(Shown("Demon"));
        Assert.True(Playing("Outro Music Evil"));
    }

    [Fact]
    public void EndingShowsItsPanelAndBackReturnsToTheMainMenu()
    {
        Round();
        // Ending swaps the in-game menu for the Win Menu and the scene music for the evil outro;
        // Back returns to the main menu, hides the temple and restarts the intro music.
        Click("left", Infiltrator);
        Assert.True(Shown("Win Menu"));
        Assert.False(Shown("In-Game Menu"));
        Assert.True(Playing("Outro Music Evil"));
        Assert.False(Playing("Scene Music"));
        Run("button Back");
        Assert.True(Shown("Main Menu"));
        Assert.False(Shown("Win Menu"));
        Assert.False(Shown("Temple"));
        Assert.True(Playing("Intro Music"));
    }

    [Fact]
    public void MusicFollowsThePhaseAndIKeySwitchesToTheSceneMusic()
    {
        Load();
        Assert.True(Playing("Intro Music"));
        Run("key I 0.1");
        Assert.True(Playing("Scene Music"));
        Assert.False(Playing("Intro Music"));

        // An effect plays again when it is requested after it has played once.
        Run("button Play", "button Kneel", "wait 2", "button Kneel");
        // Kneel is pressed again only after its 2 second lock has passed, so its sound is
        // requested a second time.
        Assert.True(Playing("sfx_ordine_inginocchiamento (1)"));
    }
}
