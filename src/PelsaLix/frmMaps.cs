/*
 * Edits one 32 by 32 map in two grids: grid1 holds the map values and gridAFR builds up measured
 * AFR per cell. Reading sends request packets through clsCOM, and replies come back through
 * MapEventHandler, which fills the axis headers and then one row of cells per packet. Key presses
 * in grid1 change cells and restart a 500 ms timer. When the timer fires and Realtime changes is
 * checked, onlineSend sends each selected cell. btnWrite_Click sends all 1024 cells instead. Live
 * samples reach DataEventHandler, which highlights the current cell, counts visits, averages AFR
 * and moves the position marker. mapPar.scale converts between raw values and the displayed values
 * throughout.
 */
using log4net;
using SourceGrid;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PelsaLix
{
    public partial class frmMaps : Form
    {
        private const int m_numberOfrows = 1000000;
        private readonly Random rnd = new Random();
        private bool closing;

        private delegate void SetCheckBoxCallback(int value, object o);

        private delegate void SetComboBoxCallback(int value, object o);

        private delegate void SetTextCallback(string text, object o);

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every read and write packet goes out through this link; it is passed in by the creator.
        /// </summary>
        private clsCOM _com;

        /// <summary>
        /// Zero-based cell (X column, Y row) of the previous live sample. It starts at (0,0), so
        /// the first sample that lands elsewhere counts a visit for the first data cell.
        /// </summary>
        private Point lastLocation;
        private Point lastAccurateLocation;
        /// <summary>
        /// Both counts are 32. initGrid sizes each grid to 33 by 33, which includes the header row
        /// and column, and the sending and styling loops treat the grid as square.
        /// </summary>
        private int m_MAPLOADCount = 32;
        private int m_MAPRPMCount = 32;

        /// <summary>
        /// Marker positions gathered while Draw line is checked. Each sample draws the trail so far
        /// and then adds its own point.
        /// </summary>
        private System.Collections.Generic.List<Point> points;

        public string _group { get; set; }

        public clsMap mapPar { get; set; }

        public string mlabel { get; set; }

        public byte mMapNumber { get; set; }

        public byte mBytecount { get; set; }

        /// <summary>
        /// Map number and byte count are narrowed to bytes because they go straight into packet
        /// headers and are compared with the first two bytes of every incoming map packet.
        /// </summary>
        public frmMaps(clsMap mapP, clsCOM com)
        {
            InitializeComponent();
            mapPar = mapP;
            mMapNumber = (byte)mapPar.mapNro;
            mBytecount = (byte)mapPar.byteCount;

            _com = com;
            _group = mapPar.label;
            mlabel = mapPar.label;
            // These static events keep a reference to this form until it is disposed. A user's
            // close hides the form, so the handlers keep running while it is hidden.
            MyGlobalEvent.MyParamEvent += SampleEventHandler;
            MyGlobalMapEvent.MAPEvent += MapEventHandler;
            MyGlobalEvent.MyDataEvent += DataEventHandler;
            Disposed += delegate { MyGlobalEvent.MyParamEvent -= SampleEventHandler; MyGlobalMapEvent.MAPEvent -= MapEventHandler; MyGlobalEvent.MyDataEvent -= DataEventHandler; };
            points = new System.Collections.Generic.List<Point>();

            Text = mapPar.label;
            initGrid(grid1);
            initGrid(gridAFR);
            grid1.PreviewKeyDown += grid1_PreviewKeyDown;
            // MAP
            comboTuneMultiplier.Items.Add(mapPar.scale.ToString()); //0.01-->1.0
            comboTuneMultiplier.Items.Add((10 * mapPar.scale).ToString()); //0.1-->10
            comboTuneMultiplier.Items.Add((100 * mapPar.scale).ToString());
            comboTuneMultiplier.Items.Add((1000 * mapPar.scale).ToString());
            //INJ or IGNITION
            if (mapPar.label == "Injection1" || mapPar.label == "Injection2")
            {
                comboTuneMultiplier.SelectedIndex = 1; //0.1-->10
            }
            else
            {
                comboTuneMultiplier.SelectedIndex = 0; //0.01-->1.0
            }
        }

        private void frmMaps_Load(object sender, EventArgs e)
        {
            // Runs the resize layout once so the controls fit the form's starting size. The
            // handler ignores its arguments, so nulls are fine.
            frmMaps_Resize(null, null);
        }

        /// <summary>
        /// Builds a 33 by 33 grid with one fixed header row and one fixed header column. Its
        /// headers are placeholders until MapEventHandler writes the axis values read from the ECU.
        /// </summary>
        private void initGrid(Grid grid)
        {
            grid.Redim(m_MAPRPMCount + 1, m_MAPLOADCount + 1);
            grid.FixedColumns = 1;
            grid.FixedRows = 1;
            grid[0, 0] = new SourceGrid.Cells.Header(null);
            for (var c = 1; c < grid.ColumnsCount; c++)
            {
                // Placeholder column headers read 250, 500, and so on. UpdateMapxyLocation
                // compares these column headers with RPM, and sorting is disabled so clicking a
                // header never reorders the map.
                var ch = new SourceGrid.Cells.ColumnHeader((250 * c).ToString());
                ch.AutomaticSortEnabled = false;
                grid[0, c] = ch;
            }

            for (var r = 1; r < grid.RowsCount; r++)
            {
                // Placeholder row headers read 100, 200, and so on. UpdateMapxyLocation compares
                // them with MAP times 1000.
                grid[r, 0] = new SourceGrid.Cells.RowHeader((100 * r).ToString());
                for (var c = 1; c < grid.ColumnsCount; c++)
                {
                    // Cells hold doubles starting at 0 and cannot be typed into; values change
                    // only through the key handler and incoming packets.
                    grid[r, c] = new SourceGrid.Cells.Cell(0, typeof(double));
                    grid[r, c].Editor.EnableEdit = false;
                    grid[r, c].Tag = (short)0;
                    // The Tag ends up as 2. DataEventHandler uses it as a visit counter, so a
                    // cell's first recorded visit makes it 3.
                    grid[r, c].Tag = 2;
                }
            }

            // Make row and col headers bold
            for (int ix = 0; ix < grid.RowsCount; ix++)
            {
                // A new view is made for each index and shared by the header cell at [ix,0] and
                // the one at [0,ix]. This covers both headers only because the grid is square.
                SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                view.BackColor = Color.DarkGray;
                view.ForeColor = Color.Black;
                view.Font = new Font(FontFamily.GenericSansSerif, (float)8.25, FontStyle.Bold);
                grid[ix, 0].View = view;
                grid[0, ix].View = view;
            }

            // Allow cross thread?
            Control.CheckForIllegalCrossThreadCalls = false;
            Closing += delegate (object sender, System.ComponentModel.CancelEventArgs e) { closing = true; };
        }

        private void UpdateTotalRowCount(SourceGrid.Utils.IPerformanceCounter counter)
        {
            // Shows the grid1 row count, which includes the header row, and adds the elapsed
            // milliseconds when a counter is given.
            if (counter == null)
            {
                toolstripInfo.Text = string.Format("Row count: {0}", grid1.Rows.Count);
            }
            else
            {
                toolstripInfo.Text = string.Format("Row count: {0}. added in {1} ms", grid1.Rows.Count, counter.GetMilisec());
            }
        }

        private void AddRow(int id)
        {
            int street_no = rnd.Next(m_numberOfrows);
            object[] items = new object[m_MAPRPMCount];
            for (int i = 0; i < m_MAPRPMCount; i++)
            {
                items[i] = (i);
            }
        }

        private void AddRows(int from, int to)
        {
            for (int i = from; i <= to; i++)
                AddRow(i);
        }

        private void custTable_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (e.Column.ColumnName.ToUpper() == "MIN" && e.ProposedValue is int &&
                (int)e.ProposedValue < 0)
                throw (new ApplicationException("Min must be >= 0"));
        }

        private void custTable_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
            {
                if (!(e.Row["Min"] is DBNull) && !(e.Row["Max"] is DBNull) &&
                    (int)e.Row["Min"] > (int)e.Row["Max"])
                    throw (new ApplicationException("Min must be <= Max"));
            }
        }

        public void UpdateAfrData(double afr)
        {
        }

        /// <summary>
        /// Places the pbL and pbL2 markers inside the live cell, offset in proportion to how far
        /// RPM and MAP lie between this cell's header values and the next ones. Both markers share
        /// one position because the two grids have the same layout.
        /// </summary>
        public void UpdateMapxyLocation(int y, int x, DataEventArgs e)
        {
            Position grp = new Position(y + 1, x + 1);
            Position po = new Position(1, 1);

            Rectangle r = grid1.PositionToRectangle(grp);
            Rectangle rp = grid1.PositionToRectangle(po);

            double dx = 0;
            double dy = 0;
            // Interpolating needs the next header at x+2 or y+2, and the last one is at 32. Beyond
            // index 30, dx and dy stay 0 and the marker sits at the cell's top-left corner.
            if (x <= 30 && y <= 30)
            {
                // For example, with column headers 1250 and 1500 and an RPM of 1375, dx = 125 /
                // 250 = 0.5, which puts the marker halfway across the cell.
                dx = ((e.RPM - Convert.ToDouble(grid1[0, x + 1].Value)) / (Convert.ToDouble(grid1[0, x + 2].Value) - Convert.ToDouble(grid1[0, x + 1].Value)));
                // MAP is multiplied by 1000 to compare with the row header values. With headers
                // 200 and 300 and a MAP of 0.25, dy = 50 / 100 = 0.5.
                dy = (e.MAP * 1000 - Convert.ToDouble(grid1[y + 1, 0].Value)) / (Convert.ToDouble(grid1[y + 2, 0].Value) - Convert.ToDouble(grid1[y + 1, 0].Value));
            }

            // The marker is centred on the computed point but clamped so that it never moves
            // further left or up than half its size before the first data cell.
            int xl = Math.Max(rp.Left - pbL.Width / 2, r.Left + (int)(dx * r.Width) - pbL.Width / 2);
            int yl = Math.Max(rp.Top - pbL.Height / 2, r.Top + (int)(dy * r.Height) - pbL.Height / 2);
            Point p = new Point(xl, yl);

            pbL.Location = p;
            pbL2.Location = p;
            if (chkLine.Checked)
            {
                // Draws the trail collected so far straight onto the grid surface, then adds the
                // new point. A line therefore needs at least two earlier samples.
                using (Pen myPen = new Pen(Color.Red, 2))
                using (Graphics graph = grid1.CreateGraphics())
                if (points.Count > 1)
                {
                    graph.DrawLines(myPen, points.ToArray());
                }
                points.Add(p);
            }

            lastAccurateLocation = p;
        }

        private void grid1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Edits the selection of grid1 from the keyboard. Enter opens the multiply/add dialog, +
        /// and - step by the chosen resolution, A fills, and L interpolates linearly. Any change
        /// restarts the send timer.
        /// </summary>
        private void grid1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            var valueChanged = false;
            // Stopping the timer on every key means a burst of presses sends only once, 500 ms
            // after the last change.
            timerOnlineChange.Stop();
            // Enter opens the dialog for multiplying or adding to the selection.
            if (e.KeyValue == (int)Keys.Enter)
            {
                // The dialog's unit text is Degrees for labels containing Igni and % for every
                // other label.
                var frm = new frmMapModDialog(this.mlabel.Contains("Igni") ? "Degrees" : "%");
                frm.ShowDialog();
                // A Value of 0 means nothing is applied. When it is not 0, ValueType 1 multiplies
                // and any other type adds.
                if (frm.Value != 0)
                {
                    var modValue = frm.Value;
                    var range = ((Grid)sender).Selection.GetSelectionRegion().First();
                    int startCol = range.Start.Column;
                    int endCol = range.End.Column;
                    int startRow = range.Start.Row;
                    int endRow = range.End.Row;
                    // A region larger than one cell is changed as a whole. A single cell is taken
                    // from the active position instead.
                    if (startCol != endCol || startRow != endRow)
                    {
                        for (int c = startCol; c <= endCol; c++)
                        {
                            for (int r = startRow; r <= endRow; r++)
                            {
                                if (frm.ValueType == 1)
                                {
                                    // For example, a cell holding 20 multiplied by 1.1 becomes 22.
                                    // Results are stored as float.
                                    grid1[r, c].Value = (float)(Convert.ToSingle(grid1[r, c].Value) * modValue);
                                }
                                else
                                {
                                    grid1[r, c].Value = (float)(Convert.ToSingle(grid1[r, c].Value) + Convert.ToSingle(modValue));
                                }
                                valueChanged = true;
                            }
                        }
                    }
                    else
                    {
                        var cc = grid1.Selection.ActivePosition.Column;
                        var rc = grid1.Selection.ActivePosition.Row;
                        if (frm.ValueType == 1)
                        {
                            grid1[rc, cc].Value = (float)(Convert.ToSingle(grid1[rc, cc].Value) * modValue);
                        }
                        else
                        {
                            grid1[rc, cc].Value = (float)(Convert.ToSingle(grid1[rc, cc].Value) + Convert.ToSingle(modValue));
                        }
                        valueChanged = true;
                    }
                }
                frm.Dispose();
            }
            else
            if (e.KeyValue == (int)Keys.Oemplus || e.KeyValue == (int)Keys.OemMinus)
            {
                // OemMinus negates the selected step. With a step of 0.1, a cell holding 5.0
                // becomes 4.9.
                double modValue = e.KeyValue == (int)Keys.OemMinus ? (-1) * Convert.ToDouble(comboTuneMultiplier.SelectedItem) : Convert.ToDouble(comboTuneMultiplier.SelectedItem);
                var range = ((Grid)sender).Selection.GetSelectionRegion().First();
                int startCol = range.Start.Column;
                int endCol = range.End.Column;
                int startRow = range.Start.Row;
                int endRow = range.End.Row;
                if (startCol != endCol || startRow != endRow)
                {
                    for (int c = startCol; c <= endCol; c++)
                    {
                        for (int r = startRow; r <= endRow; r++)
                        {
                            grid1[r, c].Value = (float)(Convert.ToSingle(grid1[r, c].Value) + Convert.ToSingle(modValue));
                            valueChanged = true;
                        }
                    }
                }
                else
                {
                    var cc = grid1.Selection.ActivePosition.Column;
                    var rc = grid1.Selection.ActivePosition.Row;
                    var cstart = Convert.ToSingle(grid1[rc, cc].Value);
                    grid1[rc, cc].Value = (float)(cstart + Convert.ToSingle(modValue));
                    valueChanged = true;
                }
            }
            else if (e.KeyValue == (int)Keys.ControlKey)
            {
            }
            else if (e.KeyValue == (int)Keys.A)
            {
                // A copies the top-left value of the selection into every cell of it. It does
                // nothing when only one cell is selected.
                var range = ((Grid)sender).Selection.GetSelectionRegion().First();
                int startCol = range.Start.Column;
                int endCol = range.End.Column;
                int startRow = range.Start.Row;
                int endRow = range.End.Row;
                if (startCol != endCol || startRow != endRow)
                {
                    for (int c = startCol; c <= endCol; c++)
                    {
                        for (int r = startRow; r <= endRow; r++)
                        {
                            grid1[r, c].Value = Convert.ToSingle(grid1[startRow, startCol].Value);
                            valueChanged = true;
                        }
                    }
                }
            }
            else if (e.KeyValue == (int)Keys.L)
            {
                // L draws a straight line between the end cells of the selection, down each column
                // and then across each row.
                float delta = 0;
                var range = ((Grid)sender).Selection.GetSelectionRegion().First();
                int startCol = range.Start.Column;
                int endCol = range.End.Column;
                int startRow = range.Start.Row;
                int endRow = range.End.Row;
                if (startRow != endRow) // vertical
                {
                    for (int c = startCol; c <= endCol; c++)
                    {
                        // For example, rows 2 to 6 holding 10 and 20 at the ends give delta 2.5,
                        // so the column becomes 10, 12.5, 15, 17.5, 20.
                        delta = (Convert.ToSingle(grid1[endRow, c].Value) - Convert.ToSingle(grid1[startRow, c].Value)) / (endRow - startRow);
                        for (int r = startRow; r <= endRow; r++)
                        {
                            grid1[r, c].Value = Convert.ToSingle(grid1[startRow, c].Value) + delta * (r - startRow);
                            grid1[r, c].Value = (float)((float)(Convert.ToSingle(grid1[r, c].Value) / mapPar.scale) * mapPar.scale);
                            valueChanged = true;
                        }
                    }
                }
                // When both dimensions span more than one cell, this pass runs after the vertical
                // one. Each row then interpolates between end columns that were already filled.
                if (startCol != endCol)// horisontal
                {
                    for (int r = startRow; r <= endRow; r++)
                    {
                        delta = (Convert.ToSingle(grid1[r, endCol].Value) - Convert.ToSingle(grid1[r, startCol].Value)) / (endCol - startCol);

                        for (int c = startCol; c <= endCol; c++)
                        {
                            grid1[r, c].Value = Convert.ToSingle(grid1[r, startCol].Value) + delta * (c - startCol);
                            grid1[r, c].Value = (float)((float)(Convert.ToSingle(grid1[r, c].Value) / mapPar.scale) * mapPar.scale);
                            valueChanged = true;
                        }
                    }
                }
            }
            if (valueChanged)
            {
                // One-shot delay: timerOnlineChange_Tick stops the timer before sending.
                timerOnlineChange.Interval = 500;
                timerOnlineChange.Start();
            }
        }

        /// <summary>
        /// Requests the whole map. It sends one request for each axis (types 10 and 11), then one
        /// per load row with the row index in byte 2. The replies are handled in MapEventHandler.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            byte[] b = new byte[11];
            b[0] = mMapNumber; //Load map
            b[1] = 10; //X-Axis
            b[2] = 0;
            b[3] = 0;
            _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, b, 4);
            // Each sleep and DoEvents pair spaces the packets apart while keeping the window
            // painting and handling events during the sends.
            Thread.Sleep(50);
            Application.DoEvents();

            b[0] = mMapNumber; //Load map
            b[1] = 11; //Y-Axis
            b[2] = 0;
            b[3] = 0;
            _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, b, 4);
            Thread.Sleep(50);
            Application.DoEvents();
            b[0] = mMapNumber;
            // Byte 1 carries the map's byte count, so the data replies pass MapIdentifier and are
            // decoded with the matching width.
            b[1] = mBytecount;
            b[2] = 1;
            b[3] = 4 * 25;
            for (var I = 0; I <= m_MAPLOADCount - 1; I++)
            {
                b[2] = (byte)I;
                _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, b, 4);
                Thread.Sleep(15);
                Application.DoEvents();
            }
        }

        private void SetText(string text, object o)
        {
            // Called from another thread, it re-enters itself on the UI thread through Invoke. On
            // the UI thread it writes the text and resets the box to white.
            if (InvokeRequired)
            {
                var d = new SetTextCallback(SetText);
                Invoke(d, new object[] { text, o });
            }
            else
            {
                if (o is TextBox)
                {
                    ((TextBox)o).Text = text;
                    ((TextBox)o).BackColor = Color.White;
                }
            }
        }

        private void SetCheckBox(int value, object o)
        {
            if (InvokeRequired)
            {
                var d = new SetCheckBoxCallback(SetCheckBox);
                Invoke(d, new object[] { value, o });
            }
            else
            {
                if (o is CheckBox)
                {
                    // 1 checks the box and any other value clears it.
                    if (value == 1)
                    {
                        ((CheckBox)o).Checked = true;
                    }
                    else
                    {
                        ((CheckBox)o).Checked = false;
                    }
                }
            }
        }

        private void SetComboBox(int value, object o)
        {
            if (InvokeRequired)
            {
                var d = new SetComboBoxCallback(SetComboBox);
                Invoke(d, new object[] { value, o });
            }
            else
            {
                if (o is ComboBox)
                {
                    ((ComboBox)o).SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Mirrors parameter updates into the control carried by the event. It acts only when the
        /// parameter's group equals this map's label, and only for a TextBox, CheckBox or ComboBox.
        /// </summary>
        public void SampleEventHandler(object sender, ParamEventArgs e)
        {
            if (e.eeData.obj == null)
            {
                return;
            }
            if (e.eePar.group == _group)
            {
                if (e.eeData.obj is TextBox)
                {
                    // The value is shown scaled and formatted with the invariant culture, so the
                    // decimal separator is always a dot.
                    SetText((e.eePar.value * e.eePar.scale).ToString(CultureInfo.InvariantCulture), e.eeData.obj);
                }
                else if (e.eeData.obj is CheckBox)
                {
                    SetCheckBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                }
                else if (e.eeData.obj is ComboBox)
                {
                    SetComboBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                }
            }
        }

        private bool MapIdentifier(int Number, int size)
        {
            // Make sure that the 1-byte and 2-byte maps are not intermingled
            if ((Number == mMapNumber && size == mBytecount) || (Number == mMapNumber && size == 10) ||
                (Number == mMapNumber && size == 11))
                return true;
            return false;
        }

        public void MapEventHandler(object sender, MAPEventArgs e)
        {
            // Array.Reverse swaps bytes in place, so the code works on a copy and leaves the
            // event's own array unchanged for other subscribers.
            byte[] dataArray = new byte[e.rawdata.Length];
            Buffer.BlockCopy(e.rawdata, 0, dataArray, 0, e.rawdata.Length);
            short s;
            // make sure that we only read the values from the map we want, trash the rest
            if (!MapIdentifier(dataArray[0], dataArray[1]))
            {
                return;
            }

            // Bytes 0 and 1 are the map number and type. For data packets byte 2 is the row, and
            // the payload starts at byte 4.
            var offset = 0;
            if (dataArray[1] == 10)
            {
                for (var I = 4; I < dataArray.Length; I++, I++)
                {
                    offset++;
                    // Each value arrives high byte first and is reversed for BitConverter. For
                    // example, 0x03 0xE8 reads as 1000.
                    Array.Reverse(dataArray, I, 2);
                    s = BitConverter.ToInt16(dataArray, I);
                    // Type 10 values fill the row headers (column 0), starting at row 1.
                    grid1[offset, 0].Value = (float)s;
                }
            }
            else if (dataArray[1] == 11)
            {
                for (var I = 4; I < dataArray.Length; I++, I++)
                {
                    offset++;
                    Array.Reverse(dataArray, I, 2);
                    s = BitConverter.ToInt16(dataArray, I);
                    // Type 11 values fill the column headers (row 0), starting at column 1.
                    grid1[0, offset].Value = (float)s;
                }
            }
            else
            {
                // The row comes from byte 2 plus one, and offset counts columns from 1. Type 2
                // values are two bytes each and type 1 values are one byte, and both are
                // multiplied by the scale.
                for (var I = 4; I < dataArray.Length; I++)
                {
                    offset++;

                    if (dataArray[1] == 2)
                    {
                        Array.Reverse(dataArray, I, 2);
                        s = BitConverter.ToInt16(dataArray, I);
                        grid1[(dataArray[2] + 1), offset].Value = (float)(s * mapPar.scale);
                        // Skips the low byte just consumed, so the loop advances two bytes per
                        // 2-byte value.
                        I++;
                    }
                    else if (dataArray[1] == 1)
                    {
                        var b = dataArray[I];
                        grid1[(dataArray[2] + 1), offset].Value = (float)(b * mapPar.scale);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the displayed grid into the matching clsMap entry in mapCollection as raw values,
        /// dividing each cell by the scale. Grid cell [r+1, c+1] goes to setValue(r, c).
        /// </summary>
        public void refreshParams()
        {
            //cols and rows
            var map = clsELNEBEX4par.mapCollection.Where(x => x.mapNro == mMapNumber && x.byteCount == mBytecount).FirstOrDefault();

            for (var r = 0; r < m_MAPLOADCount; r++)
            {
                for (var c = 0; c < m_MAPRPMCount; c++)
                {
                    var val = Convert.ToDouble(grid1[r + 1, c + 1].Value);
                    map.setValue(r, c, (float)(val / mapPar.scale));
                }
            }
        }

        /// <summary>
        /// Sends one cell from grid1. The grid row and column are turned into zero-based indices,
        /// and the 2-byte form sends six header and data bytes while the 1-byte form sends five.
        /// </summary>
        private void onlineSend(int c, int r)
        {
            //Store data into Byte array
            byte[] b = new byte[10];

            short localInt;

            b[0] = mMapNumber;
            b[1] = mBytecount;
            b[2] = (byte)(r - 1);
            b[3] = (byte)(c - 1);
            if (mBytecount == 2)
            {
                // Raw values above 32000 are capped, and the capped value is also written back to
                // the grid so the display matches what is sent.
                if (Convert.ToDouble(grid1[r, c].Value) / mapPar.scale > 32000)
                {
                    grid1[r, c].Value = 32000 * mapPar.scale;
                }
                // Convert.ToInt16 rounds to the nearest integer, with ties to even. A raw value of
                // 12.5 is sent as 12.
                localInt = Convert.ToInt16(Convert.ToDouble(grid1[r, c].Value) / mapPar.scale);
                // This splits the raw value into high and low bytes, high first. For example, 1000
                // gives 1000 >> 8 = 3 and 1000 - 3 * 256 = 232, and -1 gives 0xFF and 0xFF.
                localInt = (short)(localInt >> 8);
                b[4] = (byte)localInt;
                var localInt2 = Convert.ToInt16(Convert.ToDouble(grid1[r, c].Value) / mapPar.scale);
                b[5] = (byte)(localInt2 - (localInt) * 256);
                _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, b, 6); //2 offset bytes 2 data bytes
                // The title bar shows the map, the zero-based X and Y, and the raw value of the
                // last cell sent.
                Text = mlabel + " " + mapPar.getName() + b[0].ToString() + " Sending X: " + b[3].ToString() + " Y: " + b[2].ToString() + " val " + localInt2.ToString();
            }
            else
            {
                // The raw value is clamped to 0 to 255, as btnWrite_Click does.
                localInt = Convert.ToByte(Math.Max(0, Math.Min(255, Convert.ToDouble(grid1[r, c].Value) / mapPar.scale)));
                b[4] = (byte)localInt;
                _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, b, 5); //2 offset bytes 1 data byte
                Text = mlabel + " " + mapPar.getName() + b[0].ToString() + " Sending X: " + b[3].ToString() + " Y: " + b[2].ToString() + " val " + localInt.ToString();
            }
        }

        private void frmMaps_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user's close only hides the form, and the grid contents and subscriptions stay
            // intact; any other close, such as the owner's or the application's, closes it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Hide();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps the tab control 30 px narrower and 130 px shorter than the form. The buttons and
        /// checkboxes sit in one row 10 px below it, with the resolution combo 25 px lower.
        /// </summary>
        private void frmMaps_Resize(object sender, EventArgs e)
        {
            this.tabControl1.Width = this.Width - 30;
            this.tabControl1.Height = this.Height - 130;
            this.btnRead.Top = this.tabControl1.Top + this.tabControl1.Height + 10;
            this.btnWrite.Top = this.tabControl1.Top + this.tabControl1.Height + 10;
            this.btnClear.Top = this.tabControl1.Top + this.tabControl1.Height + 10;
            this.chkRealtime.Top = this.tabControl1.Top + this.tabControl1.Height + 10;
            this.chkLine.Top = this.chkRealtime.Top;
            this.comboTuneMultiplier.Top = this.chkRealtime.Top + 25;
            this.lblTuneCombo.Top = this.comboTuneMultiplier.Top;
        }

        /// <summary>
        /// Sends all 1024 cells one packet at a time, row by row, with the same packet layout as
        /// onlineSend.
        /// </summary>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            this.Text = mlabel + " Sending  data";
            //Store data into Byte array
            byte[] b = new byte[301];

            byte row;
            byte col;

            for (var I = 0; I <= m_MAPLOADCount * m_MAPLOADCount - 1; I++)
            {
                b[0] = mMapNumber;
                b[1] = mBytecount;
                // The flat index is split into a row and a column. For example, I = 70 gives row 2
                // and column 6, which is read from grid cell [3,7].
                b[2] = row = Convert.ToByte(I / m_MAPLOADCount);
                b[3] = col = Convert.ToByte(I - (b[2]) * m_MAPLOADCount);
                row = (byte)(row + 1);
                col = (byte)(col + 1);
                // Cells are converted to raw values with Convert.ToInt16, which rounds to the
                // nearest integer, before the byte-count branch.
                double t = Convert.ToInt16(Convert.ToSingle(grid1[row, col].Value) / mapPar.scale);
                if (mBytecount == 2)
                {
                    int newValue;
                    newValue = (int)t;
                    // BitConverter.GetBytes gives the low byte first on Windows, so element 1 is
                    // sent first. This matches the high-first order of onlineSend.
                    byte[] newValueBytes = BitConverter.GetBytes((short)newValue);
                    b[4] = newValueBytes[1];
                    b[5] = newValueBytes[0];
                    // Dividing the index by 10.2 gives a rough percentage, about 100 by the last
                    // cell.
                    Text = mlabel + " Sending MAP: " + (I / 10.2).ToString("0.0") + " %";

                    _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, b, 6);
                    Thread.Sleep(5);
                }
                else
                {
                    // Single-byte maps clamp the raw value to 0 to 255.
                    uint temp = (uint)Math.Max(0, Math.Min(255, t));
                    b[4] = (byte)temp;
                    Text = mlabel + " Sending MAP: " + (I / 10.2).ToString("0.0") + " %";

                    _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, b, 5);
                    Thread.Sleep(5);
                }
                // DoEvents lets the title updates and other events run during the long send loop.
                Application.DoEvents();
            }
        }

        private void grid1_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Fires once after the last key edit. When Realtime changes is checked it sends every cell
        /// of grid1's current selection; otherwise the edit stays local until Lähetä ECUun is
        /// pressed.
        /// </summary>
        private void timerOnlineChange_Tick(object sender, EventArgs e)
        {
            timerOnlineChange.Stop();
            if (chkRealtime.Checked)
            {
                var range = grid1.Selection.GetSelectionRegion().First();
                int startCol = range.Start.Column;
                int endCol = range.End.Column;
                int startRow = range.Start.Row;
                int endRow = range.End.Row;
                for (int c = startCol; c <= endCol; c++)
                {
                    for (int r = startRow; r <= endRow; r++)
                    {
                        onlineSend(c, r);
                        // Cells are spaced 50 ms apart, and the UI thread is blocked for the whole
                        // loop.
                        Thread.Sleep(50);
                    }
                }
            }
        }

        /// <summary>
        /// Only starts the read and returns 1 at once. The grid fills as MapEventHandler receives
        /// the matching packets.
        /// </summary>
        public int readAllParams()
        {
            //Load MAP
            btnRead_Click(null, null);

            return 1;
        }

        /// <summary>
        /// Samples with map below 1.1 are always green. Otherwise AFR above 12.8 is blue, below
        /// 11.0 is pink, and anything in between is green.
        /// </summary>
        private Color getAfrColor(float afr, float map)
        {
            if (map < 1.1)
            {
                return Color.LightGreen;
            }
            else
            {
                if (afr > 12.8)
                {
                    return Color.LightBlue;
                }
                else if (afr < 11.0)
                {
                    return Color.LightPink;
                }
                else
                {
                    return Color.LightGreen;
                }
            }
        }

        /// <summary>
        /// Handles one live sample: it moves the highlight, counts visits, averages AFR and places
        /// the marker. Any exception is caught and ignored, which drops that sample; if the
        /// exception comes earlier, lastLocation also keeps its old value.
        /// </summary>
        public void DataEventHandler(object sender, DataEventArgs e)
        {
            try
            {
                Point pos1;
                pos1 = new Point();

                var mapPos = e.kartta;
                // kartta is a flat index in the 32-wide map. For example, 70 gives X = 6 and Y =
                // 2, which is grid cell [3,7].
                pos1.X = mapPos % 32;
                pos1.Y = (mapPos - pos1.X) / 32;
                var afr = e.Afr;

                toolstripInfo.Text = "frmMaps| KARTTA: " + pos1.X.ToString() + " " + pos1.Y.ToString();
                log.Debug("frmMaps| KARTTA: " + pos1.X.ToString() + " " + pos1.Y.ToString() + " kartta " + e.kartta.ToString());

                //MAP light on grid1
                if (lastLocation != pos1)
                {
                    // Runs only when the sample moves to a new cell. The new cell turns light
                    // blue, and the cell just left gets a colour based on its visit count.
                    SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                    SourceGrid.Cells.Views.Cell viewPrevious = new SourceGrid.Cells.Views.Cell();
                    // Adds one to the visit count of the cell just left.
                    grid1[lastLocation.Y + 1, lastLocation.X + 1].Tag = (Convert.ToInt16(grid1[lastLocation.Y + 1, lastLocation.X + 1].Tag)) + 1;
                    view.BackColor = Color.LightBlue;
                    viewPrevious.BackColor = Color.White;
                    view.Font = new Font(FontFamily.GenericSansSerif, (float)8.25, FontStyle.Bold);
                    viewPrevious.Font = new Font(FontFamily.GenericSansSerif, (float)8.25, FontStyle.Bold);
                    // Each visit takes 10 off the red and green channels. A count of 3 gives
                    // (225,225,255), and 26 or more visits give pure blue.
                    var intensity = Math.Min(255, Math.Max(0, 255 - Convert.ToInt16(grid1[lastLocation.Y + 1, lastLocation.X + 1].Tag) * 10));
                    viewPrevious.BackColor = Color.FromArgb(intensity, intensity, 255);
                    grid1[pos1.Y + 1, pos1.X + 1].View = view;
                    grid1[lastLocation.Y + 1, lastLocation.X + 1].View = viewPrevious;
                    grid1.Invalidate();
                }

                //AFR Lamdda
                if (pos1.X > 1)
                {
                    // Values below 0.1 count as empty, so the first sample after a clear is stored
                    // as it is.
                    if (Convert.ToSingle(gridAFR[pos1.Y + 1, pos1.X + 1].Value) < 0.1)
                    {
                        gridAFR[pos1.Y + 1, pos1.X + 1].Value = Convert.ToSingle(afr);
                    }
                    else
                    {
                        // Running average weighted 0.9 old to 0.1 new. For example, 12.0 with a
                        // sample of 14.0 becomes 12.2.
                        gridAFR[pos1.Y + 1, pos1.X + 1].Value = (Convert.ToSingle(gridAFR[pos1.Y + 1, pos1.X + 1].Value) * 0.9) + (0.1 * afr);
                    }
                    SourceGrid.Cells.Views.Cell viewAFR = new SourceGrid.Cells.Views.Cell();
                    // Only the cell of the current sample is recoloured, using this sample's AFR
                    // and MAP rather than the averaged value.
                    viewAFR.BackColor = getAfrColor(afr, e.MAP);
                    viewAFR.Font = new Font(FontFamily.GenericSansSerif, (float)8.25, FontStyle.Bold);
                    gridAFR[pos1.Y + 1, pos1.X + 1].View = viewAFR;
                    gridAFR.Invalidate();
                }
                // Updated after the highlight so that the next call recolours this cell as the
                // previous one.
                lastLocation = pos1;
                UpdateMapxyLocation(pos1.Y, pos1.X, e);
            }
            catch (Exception)
            {
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            //Clear colors from known data
            if (tabControl1.SelectedIndex == 0)
            {
                SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                view.BackColor = Color.White;
                for (int r = 1; r < grid1.Rows.Count; r++)
                {
                    for (int c = 1; c < grid1.Columns.Count; c++)
                    {
                        view.Font = new Font(FontFamily.GenericSansSerif, (float)8.25);
                        // One white view is shared by every data cell, and the visit counts in the
                        // Tags are kept.
                        grid1[c, r].View = view;
                    }
                }
                grid1.Invalidate();
            }
            else if (tabControl1.SelectedIndex == 1) // AFR tab 2
            {
                SourceGrid.Cells.Views.Cell view = new SourceGrid.Cells.Views.Cell();
                view.BackColor = Color.White;
                for (int r = 1; r < gridAFR.Rows.Count; r++)
                {
                    for (int c = 1; c < gridAFR.Columns.Count; c++)
                    {
                        view.Font = new Font(FontFamily.GenericSansSerif, (float)8.25);
                        // Setting 0 makes the next sample for this cell start a new average.
                        gridAFR[c, r].Value = 0;
                        gridAFR[c, r].View = view;
                    }
                }
                gridAFR.Invalidate();
            }
        }

        private void chkLine_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking clears the trail, so the next trace starts from nothing.
            if (!chkLine.Checked)
            {
                points.Clear();
            }
        }
    }
}
