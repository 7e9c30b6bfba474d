// Stand-in for the engine control unit, a device these machines lack. It speaks the ECU's serial
// protocol over a pseudo-terminal: a 32 KB settings memory, the fuel and ignition maps with their
// axes, PID values, a simple engine sending live data, and the boot loader that takes an .srec
// file. Usage: mono EcuSim.exe <its end of the cable> <the program's end of the cable>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

class EcuSim
{
    const byte DeviceStarted = 0xAA, DataReturn = 0x52, ReadEEreturn = 0x54, InjMapReturn = 0x66, PIDActualsreturn = 0x70;
    const byte ReadEE = 0x72, WriteEE = 0x77, MapRead = 102, MapWrite = 113, PidRequest = 112, Reboot = 0x46;

    static FileStream port;
    static string programEnd;
    static readonly object sendLock = new object();
    static readonly byte[] ee = new byte[32768];
    static readonly Dictionary<int, short[]> maps = new Dictionary<int, short[]>();
    static readonly short[] loadAxis = new short[32], rpmAxis = new short[32];
    static readonly float[] integral = new float[8], lastError = new float[8];
    static volatile bool bootMode;
    static int startCount;
    static double rpm, load;

    static void Main(string[] args)
    {
        port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        programEnd = Target(args[1]);
        for (int i = 0; i < 32; i++)
        {
            loadAxis[i] = (short)(i * 100);
            rpmAxis[i] = (short)(i * 250);
        }
        Encoding.ASCII.GetBytes("ECU stand-in").CopyTo(ee, 30);
        new Thread(Engine) { IsBackground = true }.Start();
        Started();
        var packet = new List<byte>();
        var line = new StringBuilder();
        var buf = new byte[256];
        while (true)
        {
            int n = port.Read(buf, 0, buf.Length);
            if (n <= 0) break;
            for (int k = 0; k < n; k++)
            {
                byte b = buf[k];
                if (bootMode) Boot(b, line);
                else if (packet.Count == 0 && b != 0xBB)
                {
                    // An 'i' between packets is a programmer looking for the boot loader.
                    if (b == 'i') { bootMode = true; Boot(b, line); }
                }
                else
                {
                    packet.Add(b);
                    if (packet.Count >= 4 && packet.Count == 5 + packet[2] * 256 + packet[3])
                    {
                        byte sum = 0;
                        for (int j = 1; j < packet.Count - 1; j++) sum += packet[j];
                        if (sum == packet[packet.Count - 1]) Handle(packet[1], packet.GetRange(4, packet.Count - 5).ToArray());
                        packet.Clear();
                    }
                }
            }
        }
    }

    static void Send(byte cmd, byte[] data)
    {
        var p = new List<byte> { 0xBB, cmd, (byte)(data.Length >> 8), (byte)data.Length };
        p.AddRange(data);
        byte sum = 0;
        for (int j = 1; j < p.Count; j++) sum += p[j];
        p.Add(sum);
        SendRaw(p.ToArray());
    }

    static void SendRaw(params byte[] bytes)
    {
        lock (sendLock)
        {
            port.Write(bytes, 0, bytes.Length);
            port.Flush();
        }
    }

    static void Started()
    {
        startCount++;
        Send(DeviceStarted, new byte[] { 0x64, 0, 4058 >> 8, 4058 & 0xFF, (byte)(startCount >> 8), (byte)startCount, 3100 >> 8, 3100 & 0xFF, (byte)'L', 2 });
    }

    static short[] Map(int number, int size)
    {
        short[] m;
        if (!maps.TryGetValue(number * 16 + size, out m))
        {
            m = new short[32 * 32];
            for (int i = 0; i < m.Length; i++) m[i] = (short)(size == 2 ? 1000 + (i / 32) * 50 + (i % 32) * 10 : (i / 32 + i % 32) * 3);
            maps[number * 16 + size] = m;
        }
        return m;
    }

    static int Word(byte[] d, int i) { return d[i] | d[i + 1] << 8; }

    static float Float(int addr)
    {
        return BitConverter.ToSingle(new[] { ee[addr + 3], ee[addr + 2], ee[addr + 1], ee[addr] }, 0);
    }

    static void Handle(byte cmd, byte[] d)
    {
        if (cmd == ReadEE && d.Length >= 4)
        {
            int addr = Word(d, 0), size = Word(d, 2);
            var answer = new byte[2 + size];
            answer[0] = d[0];
            answer[1] = d[1];
            Array.Copy(ee, addr, answer, 2, Math.Min(size, ee.Length - addr));
            Send(ReadEEreturn, answer);
        }
        else if (cmd == WriteEE && d.Length >= 4)
        {
            int addr = Word(d, 0);
            Array.Copy(d, 4, ee, addr, Math.Min(Word(d, 2), Math.Min(d.Length - 4, ee.Length - addr)));
        }
        else if (cmd == MapRead && d.Length >= 4)
        {
            var answer = new List<byte> { d[0], d[1], d[2], 0 };
            for (int i = 0; i < 32; i++)
            {
                int v = d[1] == 10 ? loadAxis[i] : d[1] == 11 ? rpmAxis[i] : Map(d[0], d[1])[d[2] * 32 + i];
                if (d[1] != 1) answer.Add((byte)(v >> 8));
                answer.Add((byte)v);
            }
            Send(InjMapReturn, answer.ToArray());
        }
        else if (cmd == MapWrite && d.Length >= 5)
        {
            Map(d[0], d[1])[d[2] * 32 + d[3]] = (short)(d[1] == 2 ? d[4] << 8 | d[5] : d[4]);
        }
        else if (cmd == PidRequest && d.Length >= 1)
        {
            // The loop's setpoint and gains are read from its settings: setpoint at 3758 and
            // P, Ti, Td at 3770, 3774 and 3778, 32 bytes apart for each loop.
            int i = d[0] % 8, a = 3750 + 32 * i;
            float v = (float)(load / 1000.0), error = Float(a + 8) - v;
            integral[i] += error * Float(a + 24) * 0.5f;
            float p = Float(a + 20) * error, dd = (error - lastError[i]) * Float(a + 28);
            lastError[i] = error;
            var answer = new List<byte> { 0, 0, 0, 0 };
            foreach (float f in new[] { p, integral[i], dd, v, Float(a + 8), p + integral[i] + dd })
            {
                byte[] b = BitConverter.GetBytes(f);
                Array.Reverse(b);
                answer.AddRange(b);
            }
            Send(PIDActualsreturn, answer.ToArray());
        }
        else if (cmd == Reboot && d.Length == 4 && d[0] == 0x0B && d[1] == 0x16 && d[2] == 0x21 && d[3] == 0x2C)
        {
            bootMode = true;
        }
    }

    static void Boot(byte b, StringBuilder line)
    {
        if (line.Length == 0 && b == 'i') SendRaw((byte)'>');
        else if (line.Length == 0 && b == 'f') SendRaw((byte)'_');
        else if (b == '\n')
        {
            string s = line.ToString().Trim();
            line.Clear();
            SendRaw((byte)'.');
            if (s.StartsWith("S7") || s.StartsWith("S8") || s.StartsWith("S9"))
            {
                SendRaw((byte)'P');
                Thread.Sleep(500);
                bootMode = false;
                Started();
            }
        }
        else if (b != '\r') line.Append((char)b);
    }

    [DllImport("libc")]
    static extern int readlink(string path, byte[] buf, int size);

    static string Target(string path)
    {
        var b = new byte[256];
        int n = readlink(path, b, b.Length);
        return n > 0 ? Encoding.ASCII.GetString(b, 0, n) : null;
    }

    /// <summary>
    /// Whether a program other than the cable holds its end open. A serial line carries nothing
    /// while the port at its far end is closed, but a pty keeps what was written for later.
    /// </summary>
    static bool Listening()
    {
        foreach (string p in Directory.GetDirectories("/proc"))
        {
            try
            {
                if (File.ReadAllText(p + "/comm").Trim() != "socat" && Directory.GetFiles(p + "/fd").Any(fd => Target(fd) == programEnd)) return true;
            }
            catch (Exception) { }
        }
        return false;
    }

    static int Cell(short[] axis, double v)
    {
        int i = 0;
        while (i < 31 && axis[i + 1] <= v) i++;
        return i;
    }

    /// <summary>
    /// A simple engine: rpm and load swing slowly over time, and ten times a second a live data
    /// packet tells the values and the map cell they fall in.
    /// </summary>
    static void Engine()
    {
        int[] tags = { 14, 15, 7, 2, 0, 13, 8, 6, 9, 11, 1 };
        int[] tagValues = { 1350, 750, 1380, 500, 450, 400, 410, 120, 300, 310, 0 };
        for (int n = 0; ; n++)
        {
            Thread.Sleep(100);
            if (!Listening()) continue;
            double t = n / 10.0;
            rpm = 3500 + 2500 * Math.Sin(t / 4);
            load = 1500 + 1200 * Math.Sin(t / 7);
            int throttle = (int)(50 + 45 * Math.Sin(t / 7)), lambda = (int)(100 + 10 * Math.Sin(t)), inj = (int)(load * 3);
            int ign = (int)(350 - load / 10), tag = n % tags.Length, status = 1 << (n / 10 % 16);
            var d = new byte[31];
            d[0] = (byte)((int)rpm >> 8); d[1] = (byte)rpm;
            d[2] = (byte)((int)load >> 8); d[3] = (byte)load;
            d[6] = (byte)(throttle * 2);
            d[7] = (byte)(lambda >> 8); d[8] = (byte)lambda;
            d[9] = (byte)Cell(loadAxis, load); d[10] = (byte)Cell(rpmAxis, rpm);
            d[11] = (byte)(status >> 8); d[12] = (byte)status;
            d[19] = (byte)(inj >> 8); d[20] = (byte)inj;
            d[23] = (byte)(ign >> 8); d[24] = (byte)ign;
            d[29] = (byte)(tags[tag] << 4 | tagValues[tag] >> 8); d[30] = (byte)tagValues[tag];
            lock (sendLock)
            {
                if (!bootMode) Send(DataReturn, d);
            }
        }
    }
}
