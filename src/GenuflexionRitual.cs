/*
 * A prayer ritual that makes its monk perform prayer 1, which Monk.Pray plays as "searching".
 */
using UnityEngine;

public class GenuflexionRitual : PrayerRitual
{
    protected override int GetPrayerId()
    {
        return 1;
    }
}
