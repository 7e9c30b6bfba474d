/*
 * Drives the serial protocol class over a real pseudo-terminal pair. Outgoing packets are checked
 * by the far end's frame parser, which keeps only frames whose length bytes and trailing sum
 * match. Incoming bytes are handed to newCommCheck during Poll, and complete maps are caught from
 * the global map event into the maps list.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using PelsaLix;
using Xunit;

public class ComTests : IDisposable
{
    private readonly EcuEnd ecu = new EcuEnd();
    private readonly SerialPort port;
    private readonly clsCOM com;
    private readonly List<byte[]> maps = new List<byte[]>();

    public ComTests()
    {
        port = new SerialPort(ecu.AppPath, 115200);
        port.Open();
        com = new clsCOM(port, new clsELNEBEX4par());
        MyGlobalMapEvent.MAPEvent += OnMap;
    }

    private void OnMap(object sender, MAPEventArgs e) => maps.Add(e.rawdata);

    /// <summary>
    /// Runs the message loop for the full 300 ms, calling newCommCheck on each pass, because the
    /// condition always returns false.
    /// </summary>
    private void Poll() => EcuEnd.Pump(300, () => { com.newCommCheck(port); return false; });

    [Fact]
    public void SendFramesLengthAndChecksum()
    {
        var data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        // Passes 302 bytes but a length of 300, so the two trailing 9s must not be sent; 300 also
        // needs both length bytes, 0x01 and 0x2C.
        com.sendElnebex4ComPacket(113, data.Concat(new byte[] { 9, 9 }).ToArray(), 300);
        KeyValuePair<byte, byte[]> p;
        Assert.True(ecu.Received.TryTake(out p, 2000));
        Assert.Equal(113, p.Key);
        Assert.Equal(data, p.Value);
    }

    [Fact]
    public void ReceiveJoinsSplitPacketsDropsBadChecksumsAndResynchronises()
    {
        byte[] map = { 3, 2, 7, 0, 1, 44 };
        byte[] packet = EcuEnd.Frame(0x66, map);
        // The 11-byte frame is split after five bytes, so the first poll sees only the header and
        // one data byte and must not raise the event.
        ecu.SendRaw(packet.Take(5).ToArray());
        Poll();
        Assert.Empty(maps);
        ecu.SendRaw(packet.Skip(5).ToArray());
        Poll();
        Assert.Equal(map, Assert.Single(maps));

        byte[] bad = EcuEnd.Frame(0x66, new byte[] { 5, 2, 0, 0 });
        // Bumping the sum byte makes this frame fail its check; the three stray bytes after it
        // must be skipped before the next frame is found, so exactly one more map arrives.
        bad[bad.Length - 1]++;
        ecu.SendRaw(bad.Concat(new byte[] { 1, 2, 3 }).Concat(EcuEnd.Frame(0x66, new byte[] { 6, 2, 0, 0 })).ToArray());
        Poll();
        Assert.Equal(new byte[] { 6, 2, 0, 0 }, maps.Last());
        Assert.Equal(2, maps.Count);

        byte[] longMap = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        ecu.SendRaw(EcuEnd.Frame(0x66, longMap));
        Poll();
        Assert.Equal(longMap, maps.Last());
    }

    public void Dispose()
    {
        MyGlobalMapEvent.MAPEvent -= OnMap;
        port.Close();
        ecu.Dispose();
    }
}
