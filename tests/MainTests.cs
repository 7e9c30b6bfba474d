/*
 * Runs the whole main window against the pseudo-terminal far end. Each test opens a parameter
 * group or a map window through the menus, whose items carry the form in their Tag. It then drives
 * that form with clicks, key previews or packets from the far end, and pumps the message loop
 * until the expected text, grid value or received packet appears. The constructor connects before
 * any test runs, and the far end answers ReadEE requests from a zeroed 32768-byte memory image
 * that tests fill first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net.Config;
using PelsaLix;
using SourceGrid;
using Xunit;

public class MainTests : IDisposable
{
    private readonly EcuEnd ecu = new EcuEnd();
    private readonly byte[] memory = new byte[32768];
    private readonly frmMain main;

    public MainTests()
    {
        // ReadEE requests carry a little-endian address and count, and the reply, command 0x54,
        // echoes the two address bytes and then that many bytes of memory; for example {0x88,
        // 0x13, 2, 0} reads memory[5000] and memory[5001]. Any other command gets no reply.
        ecu.Answer = (cmd, d) => cmd == (byte)myCMD.ReadEE
            ? new KeyValuePair<byte, byte[]>(0x54, d.Take(2).Concat(memory.Skip(d[0] | d[1] << 8).Take(d[2] | d[3] << 8)).ToArray())
            : (KeyValuePair<byte, byte[]>?)null;
        // The far end's constructor made its temporary directory current, so this file and every
        // later relative path in these tests land there.
        File.WriteAllText("RealtimeGaugeSettings.ini", "");
        PelsaLix.Properties.Settings.Default.ShowRealtime = false;
        main = new frmMain();
        main.Show();
        var ports = EcuEnd.Find<ComboBox>(main, "comboPorts");
        ports.Items.Add(ecu.AppPath);
        ports.SelectedItem = ecu.AppPath;
        EcuEnd.Find<Button>(main, "btnConnect").PerformClick();
    }

    private ToolStripMenuItem Menu(string name) => (ToolStripMenuItem)main.MainMenuStrip.Items[name];

    private frmParameters Group(string name)
    {
        // The settings item is matched by its text and the form is taken from its Tag, so repeated
        // calls return the same form.
        var f = (frmParameters)Menu("menuSettings").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == name).Tag;
        f.Show();
        return f;
    }

    /// <summary>The window of a map's menu: view 0 is the Editor, 1 the Table and 2 the Array.</summary>
    private Form MapWindow(int map, int view) => (Form)((ToolStripMenuItem)Menu("menuMaps").DropDownItems[map]).DropDownItems[view].Tag;

    private Grid MapGrid() => EcuEnd.Find<Grid>(MapWindow(0, 0), "grid1");

    private static T Box<T>(Form f, string label) where T : Control
    {
        // The parameter is looked up by the form's title as its group and by its label, and the
        // control is found by the parameter's generated name, searching nested containers too.
        return EcuEnd.Find<T>(f, clsELNEBEX4par.parCollection.First(p => p.group == f.Text && p.label == label).getName());
    }

    /// <summary>
    /// Builds a map reply laid out as map 0, kind 2 and the row, followed by the row's 32 cells as
    /// big-endian words start to start+31; for example, Row(5, 2000) fills row 5 with 2000 to 2031.
    /// </summary>
    private static byte[] Row(byte row, int start) => new byte[] { 0, 2, row, 0 }.Concat(Enumerable.Range(start, 32).SelectMany(i => new[] { (byte)(i >> 8), (byte)i })).ToArray();

    /// <summary>
    /// Sends start-up packet 0xAA with the software version big-endian in bytes 2 and 3; the
    /// version test shows the rest as start count 7, hardware type LITE from 'L' and hardware
    /// version 2.
    /// </summary>
    private void DeviceStarted(int swVersion) => ecu.Send(0xAA, new byte[] { 0x64, 0, (byte)(swVersion >> 8), (byte)swVersion, 0, 7, 0x0C, 0x1C, (byte)'L', 2 });

    [Fact]
    public void ReadAllFillsScaledBoxComboAndCheckBox()
    {
        // 125 at 5033 is the low byte of the big-endian word at 5032, which the import test also
        // maps to MAP 2 extra; scaled by a tenth, it reads as 12.5.
        memory[5033] = 125;
        memory[5000] = 2;
        memory[6080] = 1;
        var f = Group("Injection");
        EcuEnd.Find<Button>(f, "btnReadAll").PerformClick();
        // The checkbox turning on is the poll condition, and the other two boxes are checked only
        // after it holds.
        Assert.True(EcuEnd.Pump(5000, () => Box<CheckBox>(f, "Ryyppy korjaus käytössä").Checked));
        Assert.Equal("12.5", Box<TextBox>(f, "MAP 2 extra [%]").Text);
        Assert.Equal(2, Box<ComboBox>(f, "Injection Mode").SelectedIndex);
    }

    [Fact]
    public void WriteAllSendsBigEndianValuesThenStores()
    {
        var f = Group("Injection");
        // At a tenth per step, 300.5 becomes the word 3005, which is 0x0BBD.
        Box<TextBox>(f, "MAP 2 extra [%]").Text = "300.5";
        EcuEnd.Find<Button>(f, "btnWriteAll").PerformClick();
        EcuEnd.Pump(500);
        // Command 112 packets are filtered out, so the last of the remaining packets is the one
        // sent after the writes.
        var sent = ecu.Received.Where(p => p.Key != 112).ToList();
        // The payload is the little-endian address 0x13A8 (5032), the little-endian count 2, and
        // then the value big-endian.
        Assert.Contains(sent, p => p.Key == (byte)myCMD.WriteEE && p.Value.SequenceEqual(new byte[] { 0xA8, 0x13, 2, 0, 0x0B, 0xBD }));
        Assert.Equal(117, sent.Last().Key);
        Assert.Equal(new byte[] { 0xFF, 0 }, sent.Last().Value);
    }

    [Fact]
    public void PidPageRequestsBringValuesToItsLabels()
    {
        // Six floats, each with its BitConverter bytes reversed, which is big-endian on a
        // little-endian host.
        var values = new[] { 1.5f, 2.25f, -0.5f, 3f, 4f, 50f }.SelectMany(v => Enumerable.Reverse(BitConverter.GetBytes(v))).ToArray();
        // Every 112 request is answered with 0x70 carrying four zero bytes and then the six
        // floats.
        ecu.Answer = (cmd, d) => cmd == 112 ? new KeyValuePair<byte, byte[]>(0x70, new byte[4].Concat(values).ToArray()) : (KeyValuePair<byte, byte[]>?)null;
        var f = Group("PID Ohj.");
        // The labels show two decimals, so 1.5 reads as 1.50.
        Assert.True(EcuEnd.Pump(3000, () => EcuEnd.Find<Label>(f, "PID_P_Data0").Text == "1.50"));
        Assert.Equal("5.00", EcuEnd.Find<Label>(f, "PID_Out_Data0").Text);
        Assert.Equal("4.00", EcuEnd.Find<Label>(f, "PID_Setpoint_Data0").Text);
        // The request itself carries two zero bytes.
        Assert.Equal(new byte[] { 0, 0 }, ecu.Received.First(p => p.Key == 112).Value);
    }

    [Fact]
    public void DeviceStartedFillsVersion()
    {
        var f = Group("VERSION");
        DeviceStarted(4058);
        // The version box must show 4058, taken big-endian from bytes 2 and 3 of the start-up
        // packet.
        Assert.True(EcuEnd.Pump(2000, () => Box<TextBox>(f, "SW_VER").Text == "4058"));
        Assert.Equal("7", Box<TextBox>(f, "START_CNT").Text);
        Assert.Equal("LITE", Box<TextBox>(f, "HW_TYPE").Text);
        Assert.Equal("2", Box<TextBox>(f, "HW_VER").Text);
    }

    [Fact]
    public void SavedFileRestoresSettingAndMapRow()
    {
        var f = Group("VERSION");
        var grid = MapGrid();
        DeviceStarted(4058);
        ecu.Send(0x66, Row(5, 2000));
        // Row 5 of map 0 lands in grid row 6 from column 1, because the axes take index 0; 2000
        // shows as 2, so cells are scaled by a thousandth.
        Assert.True(EcuEnd.Pump(2000, () => Box<TextBox>(f, "SW_VER").Text == "4058" && Convert.ToSingle(grid[6, 1].Value) == 2f));
        main.SaveParams("saved.txt");

        // A second start-up and a zeroed row overwrite both values before the saved file is loaded
        // back.
        DeviceStarted(4000);
        ecu.Send(0x66, Row(5, 0));
        Assert.True(EcuEnd.Pump(2000, () => Box<TextBox>(f, "SW_VER").Text == "4000" && Convert.ToSingle(grid[6, 1].Value) == 0f));
        clsELNEBEX4par.loadParamsFromFile("saved.txt");
        Assert.Equal("4058", Box<TextBox>(f, "SW_VER").Text);
        // Column 32 holds the row's last word, 2031, which reads as 2.031.
        Assert.Equal(2.031f, Convert.ToSingle(grid[6, 32].Value), 4);
    }

    [Fact]
    public void ImportSetsSettingsAndMaps()
    {
        var f = Group("Injection");
        var lines = new List<string> { "#MAP;0;1024" };
        // Row r, column c holds r*100 + c - 100, so cell (0, 0) is -100 and shows as -0.1 at grid
        // position (1, 1).
        lines.AddRange(Enumerable.Range(0, 32).Select(r => string.Join(" ", Enumerable.Range(0, 32).Select(c => r * 100 + c - 100))));
        File.WriteAllLines("maps.txt", lines);
        new clsParamFile().OpenParamFile("maps.txt");
        Assert.Equal(-0.1f, Convert.ToSingle(MapGrid()[1, 1].Value), 4);
        lines.Add("PARAMETERS");
        // A line after PARAMETERS gives an address, a name and the raw value; 125 at 5032 reads
        // back as 12.5, as in the read test.
        lines.Add("5032#MAP 2 extra#125");
        File.WriteAllLines("import.txt", lines);
        new clsParamFile().OpenParamFile("import.txt");
        Assert.Equal("12.5", Box<TextBox>(f, "MAP 2 extra [%]").Text);
        // Grid (4, 32) is row 3, column 31: 300 + 31 - 100 = 231, shown as 0.231, so the map is
        // still read from a file that also has parameters.
        Assert.Equal(0.231f, Convert.ToSingle(MapGrid()[4, 32].Value), 4);
    }

    [Fact]
    public void DataLoggingWritesFileAfterHundredPacketsAndWhenSwitchedOff()
    {
        Menu("menuLogging").PerformClick();
        // Sends 105 live packets whose first two bytes carry RPM 1000 to 1104 big-endian.
        for (int i = 0; i < 105; i++) ecu.Send(0x52, EcuEnd.LiveData(1000 + i, 0, 0, 0));
        // The file appears after the first hundred packets with one line each; its second tab
        // field is the RPM, so the last line holds 1099.
        Assert.True(EcuEnd.Pump(5000, () => Directory.GetFiles(".", "DataLog_*.txt").Any()));
        var log = File.ReadAllLines(Directory.GetFiles(".", "DataLog_*.txt").Single());
        Assert.Equal(100, log.Length);
        Assert.Equal("1099", log.Last().Split('\t')[1]);
        // Waits until the last packet has been applied before logging is switched off.
        Assert.True(EcuEnd.Pump(3000, () => clsELNEBEX4data.datas.First(d => d.name == "RPM").value == 1104));
        // Switching off writes the remaining five lines to the same file, which stays the only one
        // and now has 105 lines.
        Menu("menuLogging").PerformClick();
        log = File.ReadAllLines(Directory.GetFiles(".", "DataLog_*.txt").Single());
        Assert.Equal(105, log.Length);
        Assert.Equal("1104", log.Last().Split('\t')[1]);
    }

    [Fact]
    public void LiveDataMovesMapMarkerToItsCell()
    {
        var grid = MapGrid();
        // Row 5 and column 7 go in bytes 9 and 10 of the live packet, and with the axis row and
        // column the target is grid position (6, 8).
        ecu.Send(0x52, EcuEnd.LiveData(2125, 650, 5, 7));
        var marker = grid.Controls["pbL"];
        var cell = grid.PositionToRectangle(new Position(6, 8));
        // The marker counts as moved once its centre lies inside that cell's rectangle.
        Assert.True(EcuEnd.Pump(2000, () => cell.Contains(marker.Left + marker.Width / 2, marker.Top + marker.Height / 2)));
    }

    [Fact]
    public void WriteAllSendsNameTextWithItsTerminator()
    {
        var f = Group("VERSION");
        Box<TextBox>(f, "NAME").Text = "Garage7";
        EcuEnd.Find<Button>(f, "btnWriteAll").PerformClick();
        EcuEnd.Pump(500);
        // The name goes out from address 30 with count 8: seven characters and the terminating
        // zero.
        Assert.Contains(ecu.Received, p => p.Key == (byte)myCMD.WriteEE && p.Value.SequenceEqual(new byte[] { 30, 0, 8, 0 }.Concat(Encoding.ASCII.GetBytes("Garage7\0"))));
    }

    private Form MapView(int index)
    {
        var f = MapWindow(0, index);
        f.Show();
        // Command 102 requests are answered with 0x66: a kind-2 request for row r gets the words
        // r*100 to r*100+31, so cell (r, c) reads r*100+c, and any other kind gets 32 zero words.
        ecu.Answer = (cmd, d) => cmd == 102 ? new KeyValuePair<byte, byte[]>(0x66, d[1] == 2 ? Row(d[2], d[2] * 100) : new byte[] { 0, d[1], 0, 0 }.Concat(new byte[64]).ToArray()) : (KeyValuePair<byte, byte[]>?)null;
        EcuEnd.Find<Button>(f, "btnRead").PerformClick();
        return f;
    }

    private Dictionary<int, int> Written(Form f)
    {
        EcuEnd.Find<Button>(f, "btnWrite").PerformClick();
        // The write must put out 1024 command 113 packets, one for each cell of the 32 by 32 map.
        Assert.True(EcuEnd.Pump(5000, () => ecu.Received.Count(p => p.Key == 113) == 1024));
        // Keys each packet by row*32 + column from payload bytes 2 and 3 and reads the big-endian
        // value from bytes 4 and 5; ToDictionary throws if any cell is sent twice.
        return ecu.Received.Where(p => p.Key == 113).ToDictionary(p => p.Value[2] * 32 + p.Value[3], p => p.Value[4] * 256 + p.Value[5]);
    }

    [Fact]
    public void TableViewReadsMapRowsAndWritesWhatItHolds()
    {
        var f = (frmMapsTable)MapView(1);
        // Cell (31, 31) reads 3131 once the reply for row 31 is in, and the table has no axis
        // offset, so Rows[2][5] is 205.
        Assert.True(EcuEnd.Pump(3000, () => Convert.ToSingle(f.mapPar.m_Table.Rows[31][31]) == 3131f));
        Assert.Equal(205f, Convert.ToSingle(f.mapPar.m_Table.Rows[2][5]));
        var grid = EcuEnd.Find<SourceGrid.DataGrid>(f, "grid1");
        EcuEnd.PreviewKey(grid, Keys.A);
        // Grid position (4, 6) is table row 3, column 5, which is why the write is checked at key
        // 3*32 + 5.
        grid.Selection.Select(new Position(4, 6), new Position(4, 6));
        EcuEnd.PreviewKey(grid, Keys.A);
        var sent = Written(f);
        Assert.Equal(222, sent[3 * 32 + 5]);
        // The untouched last cell is written as it was read.
        Assert.Equal(3131, sent[31 * 32 + 31]);
    }

    [Fact]
    public void ArrayViewReadsMapRowsAndWritesWhatItHolds()
    {
        var f = MapView(2);
        var grid = EcuEnd.Find<ArrayGrid>(f, "grid1");
        // The array's data source has no axis offset either, so GetValue(31, 31) is 31*100 + 31.
        Assert.True(EcuEnd.Pump(3000, () => Convert.ToDouble(grid.DataSource.GetValue(31, 31)) == 3131));
        Assert.Equal(205.0, grid.DataSource.GetValue(2, 5));
        EcuEnd.PreviewKey(grid, Keys.A);
        EcuEnd.Find<Button>(f, "button1").PerformClick();
        var sent = Written(f);
        // Both checked cells go out one above what was read: 205 as 206 and 3131 as 3132.
        Assert.Equal(206, sent[2 * 32 + 5]);
        Assert.Equal(3132, sent[31 * 32 + 31]);
    }

    [Fact]
    public void EditorWritesWhatItHoldsBeforeAnyRead()
    {
        var f = MapWindow(0, 0);
        f.Show();
        var sent = Written(f);
        // With nothing read yet, all 1024 cells are written as zero.
        Assert.All(sent.Values, v => Assert.Equal(0, v));
    }

    /// <summary>
    /// For map 1 with minus, the payload starts 1, 2, 0, 0 and ends in the word 0xFFFF; for map 6
    /// with plus, it is five bytes ending in the single byte 1.
    /// </summary>
    [Theory]
    [InlineData(1, Keys.OemMinus, new byte[] { 1, 2, 0, 0, 0xFF, 0xFF })]
    [InlineData(6, Keys.Oemplus, new byte[] { 2, 1, 0, 0, 1 })]
    public void EditorSendsRealtimeEditAsRawValue(int map, Keys key, byte[] expected)
    {
        var f = MapWindow(map, 0);
        f.Show();
        var grid = EcuEnd.Find<Grid>(f, "grid1");
        // With realtime checked, the key edit alone sends the packet, and no Write click is made.
        EcuEnd.Find<CheckBox>(f, "chkRealtime").Checked = true;
        grid.Selection.Select(new Position(1, 1), new Position(1, 1));
        EcuEnd.PreviewKey(grid, key);
        Assert.True(EcuEnd.Pump(3000, () => ecu.Received.Any(p => p.Key == 113)));
        // Single fails if the edit sent more than one 113 packet.
        Assert.Equal(expected, ecu.Received.Single(p => p.Key == 113).Value);
    }

    [Fact]
    public void WindowsHideWhenTheUserClosesThemAndCloseWhenTheApplicationExits()
    {
        foreach (Form f in new[] { Group("Injection"), MapWindow(0, 0), MapWindow(0, 1), MapWindow(0, 2) })
        {
            foreach (CloseReason reason in new[] { CloseReason.UserClosing, CloseReason.ApplicationExitCall })
            {
                // Each reason gets its own event args, and the protected OnFormClosing is invoked
                // by reflection so Cancel can be read afterwards.
                var e = new FormClosingEventArgs(reason, false);
                typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { e });
                // A user close must be cancelled and an application exit let through, for the
                // settings form and all three map views.
                Assert.Equal(reason == CloseReason.UserClosing, e.Cancel);
            }
        }
    }

    [Fact]
    public void FlashFromConnectedMainSendsEveryLineToTheBootLoader()
    {
        // Twelve S1 records at addresses 0, 16 up to 176, and one S9 end record.
        var srec = Enumerable.Range(0, 12).Select(i => "S113" + (i * 16).ToString("X4") + new string('A', 32) + "00").Concat(new[] { "S9030000FC" }).ToList();
        File.WriteAllLines("fw.srec", srec);
        var got = new List<string>();
        var line = new StringBuilder();
        bool file = false;
        // Acts as the boot loader on raw bytes: 'i' before the file is answered with '>', 'f'
        // switches to file mode with '_', and each newline-ended line in file mode is recorded and
        // acknowledged with '.', or with '.P' after the S9 line.
        ecu.Raw = b =>
        {
            if (!file && b == 'i') ecu.SendRaw(new[] { (byte)'>' });
            else if (!file && b == 'f') { file = true; ecu.SendRaw(new[] { (byte)'_' }); }
            else if (file && b == '\n')
            {
                got.Add(line.ToString());
                ecu.SendRaw(Encoding.ASCII.GetBytes(line.ToString().StartsWith("S9") ? ".P" : "."));
                line.Clear();
            }
            else if (file) line.Append((char)b);
        };
        // Opening the flasher disconnects the main window, so its button reads Connect again.
        Menu("menuFlash").PerformClick();
        Assert.Equal("Connect", EcuEnd.Find<Button>(main, "btnConnect").Text);
        var flash = Application.OpenForms.OfType<frmFlashProgrammer>().Single();
        var ports = EcuEnd.Find<ComboBox>(flash, "comboPorts");
        ports.Items.Add(ecu.AppPath);
        ports.SelectedItem = ecu.AppPath;
        // The private sFilename field is set directly, so no file dialog is needed.
        typeof(frmFlashProgrammer).GetField("sFilename", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(flash, Path.GetFullPath("fw.srec"));
        EcuEnd.Find<Button>(flash, "btnConnect").PerformClick();
        EcuEnd.Pump(100);
        // Enabled by hand, since PerformClick does nothing on a disabled button.
        EcuEnd.Find<Button>(flash, "btnAutoFlash").Enabled = true;
        EcuEnd.Find<Button>(flash, "btnAutoFlash").PerformClick();
        // Allows up to 20 s for the title to end in PROGRAMMED.
        Assert.True(EcuEnd.Pump(20000, () => flash.Text.EndsWith("PROGRAMMED")));
        flash.Close();
        // Every record must reach the loader in order and unchanged.
        Assert.Equal(srec, got);
        // A framed 0x46 packet with these four bytes must also have been sent.
        Assert.Contains(ecu.Received, p => p.Key == 0x46 && p.Value.SequenceEqual(new byte[] { 0x0B, 0x16, 0x21, 0x2C }));
    }

    [Fact]
    public void ScopeTraceIsLoggedAndDrawnOnTrendChannelZero()
    {
        Menu("menuRealtime").PerformClick();
        var trend = EcuEnd.Find<trendControl>(Application.OpenForms.OfType<frmRealtime>().Single(x => x.Owner == main), "ucTrend");
        // Sends 51 samples of four bytes: a big-endian index 1 to 51, then i*2000 as a big-endian
        // word that keeps only its low 16 bits, so it wraps from i = 33 on.
        ecu.Send(0x73, Enumerable.Range(1, 51).SelectMany(i => new byte[] { 0, (byte)i, (byte)(i * 2000 >> 8), (byte)(i * 2000) }).ToArray());
        Assert.True(EcuEnd.Pump(3000, () => Directory.GetFiles(".", "Scope_*.log").Any()));
        var lines = File.ReadAllLines(Directory.GetFiles(".", "Scope_*.log").Single());
        // The log has one line per sample, and its second line belongs to index 2 and ends in
        // 2000.
        Assert.Equal(51, lines.Length);
        Assert.StartsWith("2  ", lines[1]);
        Assert.EndsWith(" 2000", lines[1]);
        var h = EcuEnd.History(trend);
        // Channel 0 of the trend must hold 51 samples at 90.
        Assert.Equal(51, h[0].Count(v => v == 90f));
    }

    [Fact]
    public void IgnitionDebugCodesAreLogged()
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelsaLix.log");
        // Only log text written after this offset is read, so earlier content does not count.
        long start = File.Exists(path) ? new FileInfo(path).Length : 0;
        // Loads the logging setup from the .config file next to the program's assembly.
        XmlConfigurator.Configure(new FileInfo(typeof(frmMain).Assembly.Location + ".config"));
        // Sends one 0x53 packet per code character, each followed by the bytes 0, 100, 0, 9.
        foreach (char c in "IiFft?") ecu.Send(0x53, new byte[] { (byte)c, 0, 100, 0, 9 });
        // Opened with ReadWrite sharing because the logger keeps the file open.
        Func<string> log = () => { using (var s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { s.Position = start; return new StreamReader(s).ReadToEnd(); } };
        Assert.True(EcuEnd.Pump(3000, () => log().Contains(" Error (rpm ")));
        // Each of the five error names must appear in the new text.
        Assert.All(new[] { "IgnSparkErr", "IgnChargeErr", "InjCloseErr", "InjOpenErr", "TriggErr" }, x => Assert.Contains(x, log()));
    }

    public void Dispose()
    {
        // The program's windows never leave the global events and keep their timers; a test's windows must not outlive it.
        foreach (FieldInfo e in typeof(MyGlobalEvent).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Concat(typeof(MyGlobalMapEvent).GetFields(BindingFlags.NonPublic | BindingFlags.Static)))
            e.SetValue(null, null);
        // Every settings form and every map view is held in a menu item's Tag.
        var menus = Menu("menuSettings").DropDownItems.Cast<ToolStripItem>().Concat(Menu("menuMaps").DropDownItems.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()));
        // ToList copies the forms first, because disposing forms changes Application.OpenForms.
        foreach (Form f in menus.Select(i => (Form)i.Tag).Concat(Application.OpenForms.OfType<Form>().Where(x => x.Owner == main)).ToList()) f.Dispose();
        main.Close();
        ecu.Dispose();
    }
}
