/*
 * Carries a parameter record and its receive time to event handlers.
 */
using System;

using PelsaLix;

public class ParamEventArgs : EventArgs
{
    public clsEEdata eeData { get; set; }
    public clsPar eePar { get; set; }

    public DateTime TimeReceived { get; set; }

}
