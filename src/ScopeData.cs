/// <summary>
/// A class/struct to manage the data for the scope plot.
/// </summary>
public struct ScopeData
{
    public short index; //overall index, up to 500
    public ScopeItem[] data; // an array of dir/timediff objects for both the ckp and cmp signals
}
public struct ScopeItem
{
    public short dir; // 0 is rising edge, 1 is falling edge
    /// <summary>
    /// As a short, timeDiff holds at most 32767 uS between two transitions.
    /// </summary>
    public short timeDiff; // time, in uS, between the last transition
}
