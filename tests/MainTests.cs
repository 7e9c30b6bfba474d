using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
        ecu.Answer = (cmd, d) => cmd == (byte)myCMD.ReadEE
            ? new KeyValuePair<byte, byte[]>(0x54, d.Take(2).Concat(memory.Skip(d[0] | d[1] << 8).Take(d[2] | d[3] << 8)).ToArray())
            : (KeyValuePair<byte, byte[]>?)null;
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
        var f = (frmParameters)Menu("menuSettings").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == name).Tag;
        f.Show();
        return f;
    }

    private Grid MapGrid() => EcuEnd.Find<Grid>((Form)((ToolStripMenuItem)Menu("menuMaps").DropDownItems[0]).DropDownItems[0].Tag, "grid1");

    private static T Box<T>(Form f, string label) where T : Control
    {
        return EcuEnd.Find<T>(f, clsELNEBEX4par.parCollection.First(p => p.group == f.Text && p.label == label).getName());
    }

    private static byte[] Row(byte row, int start) => new byte[] { 0, 2, row, 0 }.Concat(Enumerable.Range(start, 32).SelectMany(i => new[] { (byte)(i >> 8), (byte)i })).ToArray();

    private void DeviceStarted(int swVersion) => ecu.Send(0xAA, new byte[] { 0x64, 0, (byte)(swVersion >> 8), (byte)swVersion, 0, 7, 0x0C, 0x1C, (byte)'L', 2 });

    [Fact]
    public void ReadAllFillsScaledBoxComboAndCheckBox()
    {
        memory[5033] = 125;
        memory[5000] = 2;
        memory[6080] = 1;
        var f = Group("Injection");
        EcuEnd.Find<Button>(f, "btnReadAll").PerformClick();
        Assert.True(EcuEnd.Pump(5000, () => Box<CheckBox>(f, "Ryyppy korjaus käytössä").Checked));
        Assert.Equal("12.5", Box<TextBox>(f, "MAP 2 extra [%]").Text);
        Assert.Equal(2, Box<ComboBox>(f, "Injection Mode").SelectedIndex);
    }

    [Fact]
    public void WriteAllSendsBigEndianValuesThenStores()
    {
        var f = Group("Injection");
        Box<TextBox>(f, "MAP 2 extra [%]").Text = "300.5";
        EcuEnd.Find<Button>(f, "btnWriteAll").PerformClick();
        EcuEnd.Pump(500);
        var sent = ecu.Received.Where(p => p.Key != 112).ToList();
        Assert.Contains(sent, p => p.Key == (byte)myCMD.WriteEE && p.Value.SequenceEqual(new byte[] { 0xA8, 0x13, 2, 0, 0x0B, 0xBD }));
        Assert.Equal(117, sent.Last().Key);
        Assert.Equal(new byte[] { 0xFF, 0 }, sent.Last().Value);
    }

    [Fact]
    public void PidPageRequestsBringValuesToItsLabels()
    {
        var values = new[] { 1.5f, 2.25f, -0.5f, 3f, 4f, 50f }.SelectMany(v => Enumerable.Reverse(BitConverter.GetBytes(v))).ToArray();
        ecu.Answer = (cmd, d) => cmd == 112 ? new KeyValuePair<byte, byte[]>(0x70, new byte[4].Concat(values).ToArray()) : (KeyValuePair<byte, byte[]>?)null;
        var f = Group("PID Ohj.");
        Assert.True(EcuEnd.Pump(3000, () => EcuEnd.Find<Label>(f, "PID_P_Data0").Text == "1.50"));
        Assert.Equal("5.00", EcuEnd.Find<Label>(f, "PID_Out_Data0").Text);
        Assert.Equal("4.00", EcuEnd.Find<Label>(f, "PID_Setpoint_Data0").Text);
        Assert.Equal(new byte[] { 0, 0 }, ecu.Received.First(p => p.Key == 112).Value);
    }

    [Fact]
    public void DeviceStartedFillsVersion()
    {
        var f = Group("VERSION");
        DeviceStarted(4058);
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
        Assert.True(EcuEnd.Pump(2000, () => Box<TextBox>(f, "SW_VER").Text == "4058" && Convert.ToSingle(grid[6, 1].Value) == 2f));
        main.SaveParams("saved.txt");

        DeviceStarted(4000);
        ecu.Send(0x66, Row(5, 0));
        Assert.True(EcuEnd.Pump(2000, () => Box<TextBox>(f, "SW_VER").Text == "4000" && Convert.ToSingle(grid[6, 1].Value) == 0f));
        clsELNEBEX4par.loadParamsFromFile("saved.txt");
        Assert.Equal("4058", Box<TextBox>(f, "SW_VER").Text);
        Assert.Equal(2.031f, Convert.ToSingle(grid[6, 32].Value), 4);
    }

    [Fact]
    public void ImportSetsSettingsAndMaps()
    {
        var f = Group("Injection");
        var lines = new List<string> { "#MAP;0;1024" };
        lines.AddRange(Enumerable.Range(0, 32).Select(r => string.Join(" ", Enumerable.Range(0, 32).Select(c => r * 100 + c))));
        lines.Add("PARAMETERS");
        lines.Add("5032#MAP 2 extra#125");
        File.WriteAllLines("import.txt", lines);
        new clsParamFile().OpenParamFile("import.txt");
        Assert.Equal("12.5", Box<TextBox>(f, "MAP 2 extra [%]").Text);
        Assert.Equal(0.331f, Convert.ToSingle(MapGrid()[4, 32].Value), 4);
    }

    [Fact]
    public void DataLoggingWritesFileAfterHundredPackets()
    {
        Menu("menuLogging").PerformClick();
        try
        {
            for (int i = 0; i < 100; i++) ecu.Send(0x52, EcuEnd.LiveData(1000 + i, 0, 0, 0));
            Assert.True(EcuEnd.Pump(5000, () => Directory.GetFiles(".", "DataLog_*.txt").Any()));
            var log = File.ReadAllLines(Directory.GetFiles(".", "DataLog_*.txt").Single());
            Assert.Equal(100, log.Length);
            Assert.Equal("1099", log.Last().Split('\t')[1]);
        }
        finally
        {
            Menu("menuLogging").PerformClick();
        }
    }

    [Fact]
    public void LiveDataMovesMapMarkerToItsCell()
    {
        var grid = MapGrid();
        ecu.Send(0x52, EcuEnd.LiveData(2125, 650, 5, 7));
        var marker = grid.Controls["pbL"];
        var cell = grid.PositionToRectangle(new Position(6, 8));
        Assert.True(EcuEnd.Pump(2000, () => cell.Contains(marker.Left + marker.Width / 2, marker.Top + marker.Height / 2)));
    }

    public void Dispose()
    {
        main.Close();
        ecu.Dispose();
    }
}
