/*
 * Tests the realtime gauge form by driving its WinForms controls directly under xUnit. Each test
 * instance runs in a fresh temp directory that holds an empty RealtimeGaugeSettings.ini, and that
 * file is the layout the form loads on open and writes on save. Protected mouse handlers are
 * invoked through reflection, and dialog answers are set up with EcuEnd.AnswerDialog before the
 * action that opens the dialog. The tests check that added, dragged and deleted gauges survive a
 * save and reload, and that trend history is kept per channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelsaLix;
using Xunit;

public class RealtimeTests : IDisposable
{
    private readonly List<Form> forms = new List<Form>();

    public RealtimeTests()
    {
        // A unique directory per instance stops tests from sharing the settings file, and setting
        // the current directory makes the relative file name resolve there.
        string dir = Path.Combine(Path.GetTempPath(), "rt" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.CurrentDirectory = dir;
        File.WriteAllText("RealtimeGaugeSettings.ini", "");
        new clsELNEBEX4data();
    }

    private frmRealtime Open()
    {
        var f = new frmRealtime();
        forms.Add(f);
        f.Show();
        EcuEnd.Pump(100);
        return f;
    }

    private static void Mouse(Control c, string method, int clicks, int x, int y)
    {
        // OnMouseDown and the other handlers are protected, so reflection raises them without real
        // input; every event uses the right button.
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Right, clicks, x, y, 0) });
    }

    private static List<UserControl> Gauges(Form f)
    {
        return f.Controls.OfType<UserControl>().Where(c => c is txtGauge || c is CircularGauge).ToList();
    }

    private static string Item(UserControl g) => g is txtGauge t ? t.itemName : ((CircularGauge)g).itemName;

    private static void SaveAndClose(Form f)
    {
        string before = File.ReadAllText("RealtimeGaugeSettings.ini");
        // The form is closed only after the file text differs from what it was before, and the
        // assertion fails if Pump returns false.
        Assert.True(EcuEnd.Pump(3000, () => File.ReadAllText("RealtimeGaugeSettings.ini") != before));
        f.Close();
    }

    [Fact]
    public void GaugesOfEachKindAreLoadedWhereTheyWereSaved()
    {
        var f = Open();
        string[] items = { "Lambda", "MAP", "Status" };
        for (int k = 0; k < 3; k++)
        {
            int kind = k;
            EcuEnd.AnswerDialog<frmAddGauge>(d =>
            {
                d.controlType = kind;
                EcuEnd.Find<ComboBox>(d, "cmbItem").SelectedItem = items[kind];
                EcuEnd.Find<Button>(d, "btnOK").PerformClick();
            });
            EcuEnd.Find<Button>(f, "btnAdd").PerformClick();
        }
        var added = Gauges(f);
        Assert.Equal(3, added.Count);
        for (int i = 0; i < 3; i++)
        {
            Mouse(added[i], "OnMouseDown", 1, 10, 10);
            // The moves are offset from the press point (10,10): for i=0 the move is to (10,-240),
            // for i=1 to (-90,-210), and for i=2 to (-190,-180). Each gauge is therefore dragged
            // by a different amount.
            Mouse(added[i], "OnMouseMove", 0, 10 - 100 * i, 10 - 250 + 30 * i);
        }
        var saved = added.Select(g => g.GetType().Name + " " + Item(g) + " " + g.Location).OrderBy(x => x).ToList();
        SaveAndClose(f);

        var loaded = Gauges(Open()).Select(g => g.GetType().Name + " " + Item(g) + " " + g.Location).OrderBy(x => x).ToList();
        Assert.Equal(saved, loaded);
        Assert.DoesNotContain(loaded, x => x.EndsWith("{X=400,Y=600}"));
    }

    [Fact]
    public void DeletedGaugeIsGoneAfterReload()
    {
        // Each line describes one gauge as semicolon-separated fields ending with its kind, so
        // this seeds two tGauge entries, RPM and MAP.
        File.WriteAllText("RealtimeGaugeSettings.ini", "RPM;30;200;100;100;100;0;Color [LawnGreen];0;0;Color [Red];0;0;1;1;tGauge\nMAP;30;200;200;100;100;0;Color [LawnGreen];0;0;Color [Red];0;0;1;1;tGauge\n");
        var f = Open();
        var rpm = f.Controls.OfType<txtGauge>().Single(g => g.itemName == "RPM");
        // The answer is registered before the double-click because the double-click is what opens
        // the dialog.
        EcuEnd.AnswerDialog<frmAddGauge>(d => EcuEnd.Find<Button>(d, "btnDelete").PerformClick());
        Mouse(rpm, "OnMouseDoubleClick", 2, 5, 5);
        SaveAndClose(f);

        Assert.Equal(new[] { "MAP" }, Open().Controls.OfType<txtGauge>().Select(g => g.itemName));
    }

    [Fact]
    public void TrendKeepsEachChannelApart()
    {
        var t = new trendControl();
        t.AddValue(0, 1f);
        t.AddValue(1, 2f);
        t.AddValue(0, 3f);
        // 600 values go into channel 2, but the asserts expect 500 entries ending with 599, so
        // only the most recent 500 are kept.
        for (int i = 0; i < 600; i++) t.AddValue(2, i);
        var h = EcuEnd.History(t);
        Assert.Equal(new[] { 1f, 3f }, h[0]);
        Assert.Equal(new[] { 2f }, h[1]);
        Assert.Equal(500, h[2].Count);
        Assert.Equal(599f, h[2].Last());
    }

    public void Dispose()
    {
        // This also closes forms that SaveAndClose already closed, because Open tracks every form
        // it creates.
        foreach (Form f in forms) f.Close();
    }
}
