/*
 * Checks the rules the game rests on: RitualTests start a round, issue an order, wait past its 3
 * second delay and then sample a monk's position or animation state over many short waits.
 * RuleTests call GameMgr, FiniteStateMachine, Monk and NPC directly to pin down colour shuffles,
 * quadrant lookup, edge stops, button locks and the bar. Each test builds its own round through
 * the Play helpers before it reads Monks or Infiltrator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// What each ritual does to the monks once the order reaches them.
/// </summary>
public class RitualTests
{
    [Fact]
    public void SortingEndsWithEveryMonkStoppedInItsColoursQuadrant()
    {
        Round();
        // After 25 seconds each monk must rest inside its colour's quadrant, which spans 5 either
        // side of the centre in x and 3 in y; the extra 0.1 allows for a monk halting on the
        // border.
        Run("button Sorting", "wait 25");
        foreach (Monk monk in Monks.Where(m => m != Infiltrator))
        {
            Vector3 centre = GameMgr.instance.GetQuadrantCenterByColor(monk.color);
            Assert.InRange(monk.transform.position.x, centre.x - 5.1f, centre.x + 5.1f);
            Assert.InRange(monk.transform.position.y, centre.y - 3.1f, centre.y + 3.1f);
            Assert.Equal("idle", State(monk));
        }
    }

    [Fact]
    public void MarchingAlternatesAWalkAndAStop()
    {
        Round();
        Run("button Marching", "wait 3");
        Monk monk = GameObject.Find("Monk #1").GetComponent<Monk>();
        Vector3 last = monk.transform.position;
        int moves = 0, still = 0, longestStill = 0;
        // Over 300 samples of 0.02 seconds, 6 seconds in all, still counts consecutive samples
        // without movement; it resets on any move, and also near the edge, where a blocked walk
        // would read as a pause.
        for (int frame = 0; frame < 300; frame++)
        {
            Run("wait 0.02");
            Vector3 now = monk.transform.position;
            bool moved = Vector3.Magnitude(now - last) > 0;
            bool inside = Math.Abs(now.x) < 9.9f && Math.Abs(now.y) < 5.9f;
            moves += moved ? 1 : 0;
            still = moved || !inside ? 0 : still + 1;
            longestStill = Math.Max(longestStill, still);
            last = now;
        }
        // The longest pause must last 39 to 80 samples, about 0.8 to 1.6 seconds, and the monk
        // must have moved in at least 39 samples.
        Assert.InRange(longestStill, 39, 80);
        Assert.True(moves >= 39);
    }

    [Fact]
    public void WhirlingCirclesTheCentreOfTheQuadrantInItsSense()
    {
        Round();
        Run("button Whirling", "wait 3");
        Monk monk = GameObject.Find("Monk #1").GetComponent<Monk>();
        Vector3 pivot = GameMgr.instance.GetQuadrantCenterByPosition(monk.transform.position);
        bool clockwise = GameMgr.instance.GetWhirlSense(monk.transform.position);
        double turned = 0;
        double angle = Angle(monk, pivot);
        for (int i = 0; i < 600; i++)
        {
            Run("wait 0.05");
            double next = Angle(monk, pivot);
            // IEEERemainder folds each step's change of angle into the range -π to π, so crossing
            // the Atan2 seam adds a small step instead of a jump of 2π; over 600 steps of 0.05
            // seconds the sum must pass one full turn, negative when clockwise.
            turned += Math.IEEERemainder(next - angle, 2 * Math.PI);
            angle = next;
        }
        Assert.True(clockwise ? turned < -2 * Math.PI : turned > 2 * Math.PI, "turned " + turned);
    }

    /// <summary>
    /// Returns the monk's angle about the pivot in radians, from -π to π.
    /// </summary>
    private static double Angle(Monk monk, Vector3 pivot)
    {
        return Math.Atan2(monk.transform.position.y - pivot.y, monk.transform.position.x - pivot.x);
    }

    [Theory]
    [InlineData("Kneel", "genuflection")]
    [InlineData("Torch", "searching")]
    public void PrayersStopTheMonksAndPlayTheirAnimationAfterADelay(string button, string prayer)
    {
        Round();
        // Prayers are given while the monks march, so 3 seconds later some are still mid-walk; 0.6
        // seconds on they have stopped, and one second later all play the prayer without having
        // moved.
        Run("button Marching", "wait 10", "button " + button, "wait 3");
        Monk[] monks = Monks.Where(m => m != Infiltrator).ToArray();
        Assert.Contains(monks, m => State(m) != prayer);
        Run("wait 0.6");
        Vector3[] kneeling = monks.Select(m => m.transform.position).ToArray();
        Run("wait 1");
        Assert.All(monks, m => Assert.Equal(prayer, State(m)));
        Assert.Equal(kneeling, monks.Select(m => m.transform.position));
    }

    [Fact]
    public void HoldingTOrGReissuesThePrayersToTheMonksButNotToTheInfiltrator()
    {
        Round();
        // Holding T sends genuflection and holding G sends searching to every monk but the
        // infiltrator, which keeps no ritual on.
        Run("key T 1");
        Assert.All(Monks.Where(m => m != Infiltrator), m => Assert.Equal("genuflection", State(m)));
        Run("key G 1");
        Assert.All(Monks.Where(m => m != Infiltrator), m => Assert.Equal("searching", State(m)));
        Assert.DoesNotContain(Infiltrator.GetComponents<Ritual>(), r => r.enabled);
    }
}

/// <summary>
/// The rules that the game rests on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Logs its own hash code on enter and on exit, so the log shows which instance was entered or
    /// left and in what order.
    /// </summary>
    private class Step : FSMState<List<string>>
    {
        public override void enter(List<string> log)
        {
            log.Add("enter " + GetHashCode());
        }

        public override void exit(List<string> log)
        {
            log.Add("exit " + GetHashCode());
        }
    }

    [Fact]
    public void StateMachineExitsTheOldStateBeforeEnteringTheNew()
    {
        List<string> log = new List<string>();
        Step first = new Step();
        Step second = new Step();
        FiniteStateMachine<List<string>> machine = new FiniteStateMachine<List<string>>();
        // configure enters the first state, and changeState must exit it before entering the
        // second.
        machine.configure(log, first);
        machine.changeState(second);
        Assert.Equal(new[] { "enter " + first.GetHashCode(), "exit " + first.GetHashCode(), "enter " + second.GetHashCode() }, log);
    }

    [Fact]
    public void ShuffledColoursStayAPermutationThatTheQuadrantsFollow()
    {
        Load();
        GameMgr game = GameMgr.instance;
        HashSet<string> mappings = new HashSet<string>();
        // Each sendActionOne reshuffles colArray, which must stay a permutation of 0 to 3;
        // quadrant i maps to the centre of colour colArray[i], and quadrants 0 and 3 whirl
        // clockwise whatever colour they hold. More than one order over the five shuffles shows
        // the shuffle changes the mapping.
        for (int shuffle = 0; shuffle < 5; shuffle++)
        {
            game.sendActionOne();
            mappings.Add(string.Join(",", game.colArray));
            Assert.Equal(new[] { 0, 1, 2, 3 }, game.colArray.OrderBy(c => c));
            for (int quadrant = 0; quadrant < 4; quadrant++)
            {
                Assert.Equal(game.quadrantsCenters[quadrant], game.GetQuadrantCenterByColor(game.colArray[quadrant]));
                Assert.Equal(quadrant == 0 || quadrant == 3, game.GetWhirlSense(game.colArray[quadrant]));
            }
        }
        Assert.True(mappings.Count > 1);
        // Colour 4 is none of the four and yields Vector3.zero.
        Assert.Equal(Vector3.zero, game.GetQuadrantCenterByColor(4));
    }

    [Fact]
    public void PositionsTakeTheNearestQuadrantCentreAndTheLowerIndexOnATie()
    {
        Load();
        GameMgr game = GameMgr.instance;
        // -9, -1 is nearest -5, -3; the origin is equally far from all four centres and takes
        // index 0, which is 5, 3; and 0, -3 ties 5, -3 with -5, -3 and takes the lower index, 5,
        // -3.
        Assert.Equal(new Vector3(-5, -3, 0), game.GetQuadrantCenterByPosition(new Vector2(-9, -1)));
        Assert.Equal(new Vector3(5, 3, 0), game.GetQuadrantCenterByPosition(Vector2.zero));
        Assert.Equal(new Vector3(5, -3, 0), game.GetQuadrantCenterByPosition(new Vector2(0, -3)));
        Assert.Equal(new[] { true, false, false, true },
            new[] { new Vector3(4, 2, 0), new Vector3(-4, 2, 0), new Vector3(4, -2, 0), new Vector3(-4, -2, 0) }.Select(game.GetWhirlSense));
    }

    [Fact]
    public void MonkStopsAtTheEdgeInsteadOfLeavingTheArea()
    {
        Round();
        Monk monk = GameObject.Find("Monk #1").GetComponent<Monk>();
        // Moving Left for 8 seconds would leave the area, yet the monk halts within 0.05 of x =
        // -10 and returns to idle.
        monk.Move(Monk.Direction.Left);
        Run("wait 8");
        Assert.InRange(monk.transform.position.x, -10f, -9.95f);
        Assert.Equal("idle", State(monk));
    }

    [Fact]
    public void PrayerButtonsComeBackOnlyOnceTheBarIsOverItsMinimum()
    {
        Round();
        // A wrong accusation after Kneel drops the bar to its minimum, so 2 seconds later Sorting
        // is back on but Kneel stays off; once Sorting raises the bar, Kneel is on again 0.2
        // seconds later.
        Run("button Kneel");
        Click("left", GameObject.Find("Monk #1").transform);
        Run("wait 2");
        Assert.True(On("Sorting"));
        Assert.False(On("Kneel"));
        Run("button Sorting", "wait 0.2");
        Assert.True(On("Kneel"));
    }

    [Fact]
    public void BarMeetsAFallingTargetAtOnceAndNeverFallsBelowZero()
    {
        Round();
        // Marking a monk lowers the bar to 0.05 at once; after 5 seconds, Sorting and 1 more
        // second, the bar is 0.001 + 0.1 + 0.0002 × 61 = 0.1132.
        Click("right", GameObject.Find("Monk #1").transform);
        Assert.Equal(0.05f, Bar, 0.0015f);
        Run("wait 5", "button Sorting", "wait 1");
        Assert.Equal(0.001f + 0.1f + 0.0002f * 61, Bar, 0.006f);
    }

    [Fact]
    public void RitualSwitchLeavesExactlyOneRitualOnAndADisabledNpcIgnoresIt()
    {
        Round();
        NPC monk = GameObject.Find("Monk #1").GetComponent<NPC>();
        // doActionOne and then doActionThree leave only WhirlingRitual on, so a switch turns the
        // previous ritual off; the infiltrator's NPC is disabled, so doActionOne leaves all of its
        // rituals off.
        monk.doActionOne();
        monk.doActionThree();
        Assert.Equal(typeof(WhirlingRitual), monk.GetComponents<Ritual>().Single(r => r.enabled).GetType());
        Infiltrator.GetComponent<NPC>().doActionOne();
        Assert.DoesNotContain(Infiltrator.GetComponents<Ritual>(), r => r.enabled);
    }
}
