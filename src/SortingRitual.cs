/*
 * Drives a monk to a random position for its color along an L-shaped path. OnEnable picks the
 * target and puts one horizontal and one vertical leg in random order. Update then watches the
 * axis of the active leg, turns onto the next leg, and stops the monk after the last one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SortingRitual : Ritual
{
    private Vector3 target;
    private Monk.Direction[] dirs;
    private int step;

    private void Update()
    {
        if (step < dirs.Length)
        {
            Vector3 delta = (target - transform.position);
            // Stays at MaxValue for any other direction, so the step would not advance.
            float axisDelta = float.MaxValue;
            switch (dirs[step])
            {
                case Monk.Direction.Left:
                case Monk.Direction.Right:
                    axisDelta = delta.x;
                    break;
                case Monk.Direction.Up:
                case Monk.Direction.Down:
                    axisDelta = delta.y;
                    break;
            }
            // The arrival tolerance is two frames of movement: with a speed of 0.05, an axis gap
            // under 0.1 ends the leg.
            if ((Mathf.Abs(axisDelta) < monk.speed * 2))
            {
                step++;
                if (step < dirs.Length)
                {
                    monk.Move(dirs[step]);
                }
                else
                {
                    monk.Stop();
                }
            }
        }
    }

    private void OnEnable()
    {
        target = GameMgr.instance.getRandomPos(monk.color);
        bool firstX = Random.value < 0.5;
        // There are always two legs, one per axis, and the coin flip above decides which of them
        // comes first.
        dirs = new Monk.Direction[2];
        Vector3 delta = (target - transform.position);
        if (delta.x > 0)
        {
            dirs[firstX ? 0 : 1] = Monk.Direction.Right;
        }
        else
        {
            dirs[firstX ? 0 : 1] = Monk.Direction.Left;
        }
        if (delta.y > 0)
        {
            dirs[firstX ? 1 : 0] = Monk.Direction.Up;
        }
        else
        {
            dirs[firstX ? 1 : 0] = Monk.Direction.Down;
        }
        step = 0;
        monk.Move(dirs[0]);
    }
}
