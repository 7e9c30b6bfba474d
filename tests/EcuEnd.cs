using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelsaLix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The test's own ECU at the far end of a socat pseudo-terminal pair: it collects the packets the
/// program sends and can answer them or send packets of its own.
/// </summary>
public sealed class EcuEnd : IDisposable
{
    private readonly Process cable;
    private readonly FileStream stream;
    public string Dir { get; } = Path.Combine(Path.GetTempPath(), "ecu" + Guid.NewGuid().ToString("N"));
    public string AppPath => Path.Combine(Dir, "app");
    public BlockingCollection<KeyValuePair<byte, byte[]>> Received { get; } = new BlockingCollection<KeyValuePair<byte, byte[]>>();
    public Func<byte, byte[], KeyValuePair<byte, byte[]>?> Answer { get; set; }
    /// <summary>Sees every byte the program sends, as a boot loader does.</summary>
    public Action<byte> Raw { get; set; }

    public EcuEnd()
    {
        Directory.CreateDirectory(Dir);
        Environment.CurrentDirectory = Dir;
        cable = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={AppPath} pty,raw,echo=0,link={Dir}/ecu") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        for (int i = 0; i < 100 && !File.Exists(Dir + "/ecu"); i++) Thread.Sleep(20);
        stream = new FileStream(Dir + "/ecu", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        new Thread(Read) { IsBackground = true }.Start();
    }

    private void Read()
    {
        var p = new List<byte>();
        var buf = new byte[256];
        int n;
        try
        {
        while ((n = stream.Read(buf, 0, buf.Length)) > 0)
        {
            foreach (byte b in buf.Take(n))
            {
                Raw?.Invoke(b);
                if (p.Count == 0 && b != 0xBB) continue;
                p.Add(b);
                if (p.Count >= 4 && p.Count == 5 + p[2] * 256 + p[3])
                {
                    byte[] data = p.Skip(4).Take(p.Count - 5).ToArray();
                    if (!Frame(p[1], data).SequenceEqual(p)) { p.Clear(); continue; }
                    Received.Add(new KeyValuePair<byte, byte[]>(p[1], data));
                    var a = Answer?.Invoke(p[1], data);
                    if (a.HasValue) Send(a.Value.Key, a.Value.Value);
                    p.Clear();
                }
            }
        }
        }
        catch (IOException) { }
    }

    public static byte[] Frame(byte cmd, byte[] data)
    {
        var p = new List<byte> { 0xBB, cmd, (byte)(data.Length >> 8), (byte)data.Length };
        p.AddRange(data);
        p.Add((byte)p.Skip(1).Sum(x => x));
        return p.ToArray();
    }

    public void Send(byte cmd, byte[] data) => SendRaw(Frame(cmd, data));

    public void SendRaw(byte[] bytes)
    {
        lock (stream)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }

    /// <summary>A live data packet for the map cell (row, col), with a tag that updateData maps.</summary>
    public static byte[] LiveData(int rpm, int map, int row, int col)
    {
        var d = new byte[31];
        d[0] = (byte)(rpm >> 8);
        d[1] = (byte)rpm;
        d[2] = (byte)(map >> 8);
        d[3] = (byte)map;
        d[9] = (byte)row;
        d[10] = (byte)col;
        d[29] = 14 << 4;
        return d;
    }

    /// <summary>Runs the window's message loop until the condition holds or the time runs out.</summary>
    public static bool Pump(int ms, Func<bool> until = null)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < ms)
        {
            Application.DoEvents();
            if (until != null && until()) return true;
            Thread.Sleep(5);
        }
        return until == null || until();
    }

    /// <summary>Answers the next modal dialog of type T with the given action.</summary>
    public static void AnswerDialog<T>(Action<T> act) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
            if (f == null) return;
            timer.Stop();
            act(f);
        };
        timer.Start();
    }

    /// <summary>Raises the control's PreviewKeyDown as a key press does.</summary>
    public static void PreviewKey(Control c, Keys key)
    {
        typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new PreviewKeyDownEventArgs(key) });
    }

    /// <summary>The samples the trend holds, by channel.</summary>
    public static Dictionary<int, List<float>> History(trendControl t)
    {
        return (Dictionary<int, List<float>>)typeof(trendControl).GetField("history", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t);
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).First();
    }

    public void Dispose()
    {
        try { cable.Kill(); } catch (Exception) { }
        stream.Dispose();
    }
}
