/*
 * Makes a monk alternate between walking in a random direction and standing still, with both phase
 * lengths counted in frames.
 */
using UnityEngine;

public class MarchingRitual : Ritual
{

    /// <summary>
    /// Both start at their defaults (false and 0), so the first Update flips straight into
    /// marching.
    /// </summary>
    private bool marching;
    private int framesBeforeChange;

    public int shortestMarch = 40;
    public int longestMarch = 80;
    public int shortestStop = 40;
    public int longestStop = 80;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (framesBeforeChange > 0)
        {
            framesBeforeChange--;
        }
        else
        {
            // The phase flips whenever the counter runs out. Int Random.Range excludes its upper
            // bound, so by default each phase gets a counter of 40 to 79.
            marching = !marching;

            if (marching)
            {
                Monk.Direction dir = Monk.Direction.None;

                // Range(0, 4) yields 0 to 3, so one of the four directions is always picked and
                // None is never used.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        dir = Monk.Direction.Left;
                        break;

                    case 1:
                        dir = Monk.Direction.Right;
                        break;

                    case 2:
                        dir = Monk.Direction.Up;
                        break;

                    case 3:
                        dir = Monk.Direction.Down;
                        break;
                }

                monk.Move(dir);
                framesBeforeChange = Random.Range(shortestMarch, longestMarch);
            }
            else
            {
                monk.Stop();
                framesBeforeChange = Random.Range(shortestStop, longestStop);
            }

        }
    }

}
