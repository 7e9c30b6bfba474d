/*
 * Carries scope value and time arrays, which the constructor leaves null.
 */
using System;

public class ScopeEventArgs:EventArgs
{
    public double[] valueArray;
    public double[] timeArray;
    public ScopeEventArgs()
    {
    }
}
