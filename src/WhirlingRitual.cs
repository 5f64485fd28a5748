/*
 * Moves a monk in a loop around the centre of its quadrant. OnEnable gets the pivot and the
 * turning direction from GameMgr. Update then picks a new direction from time to time, based on
 * which side of the pivot the monk is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WhirlingRitual : Ritual
{
    public int minTurnCheckPeriod;
    public int maxTurnCheckPeriod = 100;
    private Vector3 pivot;
    private bool clockwise;
    private int framesBeforeNextCheck;

    private void Update()
    {
        if (framesBeforeNextCheck <= 0)
        {
            monk.Move(AfterTurnDirection());
            // The wait is counted in frames. Unity's integer Random.Range excludes the maximum, so
            // by default waits run from minTurnCheckPeriod to 99.
            framesBeforeNextCheck = Random.Range(minTurnCheckPeriod, maxTurnCheckPeriod);
        }
        else
        {
            framesBeforeNextCheck--;
        }
    }

    private Monk.Direction AfterTurnDirection()
    {
        bool isLeft = transform.position.x < pivot.x;
        bool isBottom = transform.position.y < pivot.y;
        if (isLeft && isBottom)
        {
            // For example, left of and below the pivot, a clockwise monk heads up and an
            // anticlockwise one heads right.
            return clockwise ? Monk.Direction.Up : Monk.Direction.Right;
        }
        else if (isLeft && !isBottom)
        {
            return clockwise ? Monk.Direction.Right : Monk.Direction.Down;
        }
        else if (!isLeft && isBottom)
        {
            return clockwise ? Monk.Direction.Left : Monk.Direction.Up;
        }
        else if (!isLeft && !isBottom)
        {
            return clockwise ? Monk.Direction.Down : Monk.Direction.Left;
        }
        return Monk.Direction.None;
    }

    private void OnEnable()
    {
        pivot = GameMgr.instance.GetQuadrantCenterByPosition(transform.position);
        clockwise = GameMgr.instance.GetWhirlSense(transform.position);
        // Zero makes the first Update choose a direction at once.
        framesBeforeNextCheck = 0;
    }
}
