/*
 * Tests the map editor form on its own. No device is attached, so map replies are raised straight
 * through the global map event and keys through PreviewKeyDown, and results are read back from the
 * grid. Row 0 and column 0 of the grid hold the axes, and data cells show raw words divided by
 * 1000. Each test builds its own form, and Dispose detaches the form's handler from the static
 * event before disposing it.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using PelsaLix;
using SourceGrid;
using Xunit;

public class MapTests : IDisposable
{
    private readonly frmMaps form;
    private readonly Grid grid;

    public MapTests()
    {
        var par = new clsELNEBEX4par();
        // The serial port passed in is not opened.
        form = new frmMaps(clsELNEBEX4par.mapCollection.First(m => m.label == "Injection1"), new clsCOM(new SerialPort(), par));
        form.Show();
        grid = EcuEnd.Find<Grid>(form, "grid1");
    }

    private static byte[] Words(byte map, byte kind, byte row, Func<int, int> value)
    {
        return new byte[] { map, kind, row, 0 }.Concat(Enumerable.Range(0, 32).SelectMany(i => new[] { (byte)(value(i) >> 8), (byte)value(i) })).ToArray();
    }

    private void Key(Keys key, int r1, int c1, int r2, int c2)
    {
        grid.Selection.Select(new Position(r1, c1), new Position(r2, c2));
        EcuEnd.PreviewKey(grid, key);
    }

    private float Cell(int r, int c) => Convert.ToSingle(grid[r, c].Value);

    [Fact]
    public void MapReplyFillsAxesAndRowOfItsOwnMapOnly()
    {
        // Kind 10 fills the axis in column 0 and kind 11 the axis in row 0: their last words,
        // 31*100 and 31*250, show unscaled as 3100 and 7750.
        MyGlobalMapEvent.FireMAPEvent(new MAPEventArgs { rawdata = Words(0, 10, 0, i => i * 100) });
        MyGlobalMapEvent.FireMAPEvent(new MAPEventArgs { rawdata = Words(0, 11, 0, i => i * 250) });
        MyGlobalMapEvent.FireMAPEvent(new MAPEventArgs { rawdata = Words(0, 2, 3, i => 1000 + i) });
        // The row for map 1 must be ignored; had it been taken, cell (4, 1) would read 0.007
        // instead of 1.0.
        MyGlobalMapEvent.FireMAPEvent(new MAPEventArgs { rawdata = Words(1, 2, 3, i => 7) });
        Assert.Equal(3100f, Cell(32, 0));
        Assert.Equal(7750f, Cell(0, 32));
        Assert.Equal(1.0f, Cell(4, 1), 4);
        Assert.Equal(1.031f, Cell(4, 32), 4);
        Assert.Equal(0f, Cell(5, 1));
    }

    [Fact]
    public void KeysChangeTheSelection()
    {
        for (int r = 1; r <= 5; r++) grid[r, 1].Value = 10f + r;
        grid[1, 2].Value = 4f;
        // Plus adds 0.01 to every selected cell, here 12 to 12.01 and 4 to 4.01, and minus takes
        // it off again.
        Key(Keys.Oemplus, 1, 1, 2, 2);
        Assert.Equal(12.01f, Cell(2, 1), 4);
        Assert.Equal(4.01f, Cell(1, 2), 4);
        Key(Keys.OemMinus, 2, 1, 2, 1);
        Assert.Equal(12f, Cell(2, 1), 4);
        Assert.Equal(11.01f, Cell(1, 1), 4);

        // A copies the first selected cell, 11.01, across the selection, while (2, 1) lies outside
        // it and keeps 12.
        Key(Keys.A, 1, 1, 1, 3);
        Assert.Equal(11.01f, Cell(1, 3), 4);
        Assert.Equal(12f, Cell(2, 1), 4);

        grid[1, 1].Value = 10f;
        grid[5, 1].Value = 20f;
        // L fills the column between the ends 10 and 20 in equal steps of 2.5.
        Key(Keys.L, 1, 1, 5, 1);
        // Values are rounded to three decimals to absorb float error.
        Assert.Equal(new[] { 10f, 12.5f, 15f, 17.5f, 20f }, Enumerable.Range(1, 5).Select(r => (float)Math.Round(Cell(r, 1), 3)));
    }

    [Theory]
    [InlineData("rbMultiply", 6f)]
    [InlineData("rbAdd", 5f)]
    public void EnterMultipliesOrAddsWithTheDialog(string choice, float expected)
    {
        grid[3, 3].Value = 3f;
        // The answer is set up before the key, because Enter opens a modal dialog whose own loop
        // runs the timer; 3 times 2 gives 6, and 3 plus 2 gives 5.
        EcuEnd.AnswerDialog<frmMapModDialog>(d =>
        {
            EcuEnd.Find<TextBox>(d, "txtValue").Text = "2";
            EcuEnd.Find<RadioButton>(d, choice).Checked = true;
            EcuEnd.Find<Button>(d, "btnOK").PerformClick();
        });
        Key(Keys.Enter, 3, 3, 3, 3);
        Assert.Equal(expected, Cell(3, 3), 4);
    }

    public void Dispose()
    {
        // The handler is detached here so a later event does not reach a disposed form.
        MyGlobalMapEvent.MAPEvent -= form.MapEventHandler;
        form.Dispose();
    }
}
