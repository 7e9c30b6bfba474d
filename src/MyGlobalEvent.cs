/*
 * Lets any part of the program raise or subscribe to four events without a reference to the other
 * side. Each Fire method copies its event to a local, does nothing when no handler is subscribed,
 * and passes null as the sender.
 */
using System;

public static class MyGlobalEvent
{
    public static event EventHandler<ParamEventArgs> MyParamEvent;
    public static event EventHandler<DataEventArgs> MyDataEvent;
    public static event EventHandler<EventArgs> GaugeSettingChangedEvent;
    public static event EventHandler<ScopeEventArgs> ScopeChangedEvent;
    

    public static void FireMyParamEvent(ParamEventArgs args)
    {
        // Copying first keeps the null check and the call on one delegate even if a handler
        // unsubscribes in between.
        EventHandler<ParamEventArgs> handler = MyParamEvent;
        if (handler != null)
            handler(null, args);
    }

    public static void FireDataEvent(DataEventArgs args)
    {
        EventHandler<DataEventArgs> handler = MyDataEvent;
        if (handler != null)
            handler(null, args);
    }

    public static void FireGaugeEvent(EventArgs args)
    {
        EventHandler<EventArgs> handler = GaugeSettingChangedEvent;
        if (handler != null)
            handler(null, args);
    }
    
    public static void FireScopeEvent(ScopeEventArgs args)
    {
        EventHandler<ScopeEventArgs> handler = ScopeChangedEvent;
        if (handler != null)
            handler(null, args);
    }
    
    
    

}
