/*
 * Holds a timestamped set of readings for the data event, and a record that pairs an object of a
 * given type with an offset, timestamps and a request count.
 */
using System;


using PelsaLix;

public class DataEventArgs : EventArgs
{
    public int kartta { get; set; }
    public float THROTTLE { get; set; }
    public float MAP { get; set; }
    public int RPM { get; set; }
    public float Afr { get; set; }
   
    public DateTime timestamp { get; set; }
   

}

public class clsEEdata
{
    public eeType parType { get; set; }
    public Int64 offset { get; set; }
    public Object obj { get; set; }
    public DateTime timestamp { get; set; }
    public int Req_timestamp { get; set; }
    public int ReqCount { get; set; }

}
