/*
 * A prayer ritual that uses prayer id 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TorchRitual : PrayerRitual
{
    protected override int GetPrayerId()
    {
        return 0;
    }
}
