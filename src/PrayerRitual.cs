/*
 * Waits a random number of frames from 0 to maxExtraDelay after being enabled, then has the monk
 * pray once with the subclass's prayer id.
 */
using UnityEngine;

public abstract class PrayerRitual : Ritual
{
    public int maxExtraDelay;
    private int framesBeforePrayer;

    protected abstract int GetPrayerId();

    void Update()
    {
        // The counter drops to -1 after the prayer, so each enable produces only one prayer.
        if(framesBeforePrayer >= 0)
        {
            if(framesBeforePrayer == 0)
            {
                monk.Pray(GetPrayerId());
            }
            framesBeforePrayer--;
        }
    }

    private void OnEnable()
    {
        // The +1 makes maxExtraDelay itself reachable, because int Random.Range excludes its upper
        // bound.
        framesBeforePrayer = Random.Range(0, maxExtraDelay + 1);
    }
}
