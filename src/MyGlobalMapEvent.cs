/*
 * Raises map data to static subscribers with a null sender, and does nothing when none are
 * subscribed.
 */
using System;

public static class MyGlobalMapEvent
{
    public static event EventHandler<MAPEventArgs> MAPEvent;

    public static void FireMAPEvent(MAPEventArgs args)
    {
        EventHandler<MAPEventArgs> handler = MAPEvent;
        if (handler != null)
            handler(null, args);
    }
}
