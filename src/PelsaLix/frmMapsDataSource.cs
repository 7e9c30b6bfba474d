/*
 * Shows one map as a 32 by 32 grid of numbers, reads it from and writes it to a device over a
 * clsCOM link, and copies parameter values into form controls. The constructor binds grid1 to the
 * shared fMap array and subscribes to two global events. btnRead_Click sends read requests,
 * MapEventHandler fills fMap row by row from the replies, and btnWrite_Click sends every cell of
 * fMap back. mMapNumber and mBytecount come from the clsMap, go into every packet and decide which
 * replies belong to this form. A user's close only hides the form, so the instance keeps receiving
 * events.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using DevAge.Windows.Forms;
using DevAge.ComponentModel.Validator;
using SourceGrid.Utils;
using System.Linq;
using PelsaLix.Properties;
using System.Threading;

namespace PelsaLix
{
    public partial class frmMapsDataSource : Form
    {

        /// <summary>
        /// Set from the map label; SampleEventHandler only handles parameters whose group equals
        /// this value.
        /// </summary>
        public string _group { get; set; }
        public clsMap mapPar { get; set; }
        public string mlabel { get; set; }
        /// <summary>
        /// Map number and bytes per cell, narrowed to byte from clsMap, so values above 255 wrap.
        /// </summary>
        public byte mMapNumber { get; set; }
        public byte mBytecount { get; set; }

        /// <summary>
        /// Used only by AddRow, which draws a number below m_numberOfrows.
        /// </summary>
        private System.Random rnd = new System.Random();
        const int m_numberOfrows = 1000000;


        private DataTable m_Map;

        /// <summary>
        /// Map size for btnWrite_Click: 32 times 32 gives the 1024 cells it sends.
        /// </summary>
        private int m_MAPLOADCount = 32;
        private int m_MAPRPMCount = 32;

        /// <summary>
        /// Cell values shared by the grid, the reply handler, the write loop and button1; indexed
        /// [row, column], with one spare slot in each dimension beyond the 32 used.
        /// </summary>
        double[,] fMap = new double[32 + 1, 32 + 1];
        /// <summary>
        /// Set to true when the form's Closing event fires (see initGrid).
        /// </summary>
        bool closing = false;

        clsCOM _com;

        /// <summary>
        /// Copies the map number, byte count and label from mapP before subscribing, because both
        /// event handlers filter on those fields as soon as events arrive.
        /// </summary>
        public frmMapsDataSource(clsMap mapP, clsCOM com)
        {
            InitializeComponent();

            mapPar = mapP;
            mMapNumber = (byte)mapPar.mapNro;
            mBytecount = (byte)mapPar.byteCount;

            _com = com;

            _group = mapPar.label;
            mlabel = mapPar.label;

            // These subscriptions are removed when the form is disposed, so the handlers keep
            // running while the form is hidden.
            MyGlobalEvent.MyParamEvent += SampleEventHandler;
            MyGlobalMapEvent.MAPEvent += MapEventHandler;
            Disposed += delegate { MyGlobalEvent.MyParamEvent -= SampleEventHandler; MyGlobalMapEvent.MAPEvent -= MapEventHandler; };

            this.Text = mapPar.label;

            // One fixed row and one fixed column serve as headers, so grid coordinates of data
            // cells start at 1.
            grid1.FixedColumns = 1;
            grid1.FixedRows = 1;

            try
            {
                double a = 12.34;
                Type type = a.GetType();

                int n_rows = 32; // change values 16,32
                int n_cols = 32;

                arr = Array.CreateInstance(type, n_rows, n_cols);
                // The grid shows fMap directly, so handlers change cells by writing to the array
                // and then invalidating or refreshing grid1.
                grid1.DataSource = fMap;
                for (int i = 0; i < n_cols; ++i)
                {
                    grid1.Columns.Add(new SourceGrid.ColumnInfo(grid1));
                }

            }
            catch (Exception ex)
            {
                ErrorDialog.Show(this, ex, "Error");
            }

            // initGrid turns off the WinForms cross-thread call check for the whole process and
            // hooks the Closing flag.
            initGrid();
        }
        public Array arr;

        private void frmMapsDataSource_Load(object sender, EventArgs e)
        {
            // Adds 32 float columns named by multiples of 350: column 0 is "0", column 1 is "350",
            // column 31 is "10850".
            m_Map = new DataTable("Customers");
            for (int i = 0; i < 32; i++)
            {
                m_Map.Columns.Add((i*350).ToString(), typeof(float));
            }

            AddRows(0, 31);

            grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            grid1.Selection.EnableMultiSelection = true;

            new System.Threading.Thread(CreateData).Start();
        }


        /// <summary>
        /// Handle the closing of the form, to stop the creation of the data.
        /// </summary>
        private void initGrid()
        {
            //Check for cross client operation
            Control.CheckForIllegalCrossThreadCalls = false;

            this.Closing += delegate { closing = true; };
        }

        /// <summary>
        /// Reports grid1's row count in the status bar, with the elapsed milliseconds when a
        /// counter is given.
        /// </summary>
        private void UpdateTotalRowCount(IPerformanceCounter counter)
        {
            if (counter == null)
                toolStripStatusLabelRowCount.Text = string.Format("Row count: {0}", grid1.Rows.Count);
            else
                toolStripStatusLabelRowCount.Text = string.Format("Row count: {0}. added in {1} ms", grid1.Rows.Count, counter.GetMilisec());
        }

        private void AddRow(int id)
        {
            int percent = rnd.Next(0, m_numberOfrows);

            object[] items = new object[32];
            for (int i = 0; i < 32; i++) {
                items[i] = i;
            }
        }

        private void AddRows(int from, int to)
        {
            for (int i = from; i <= to; i++)
                AddRow(i);
        }

        private void CreateData()
        {
        }



        /// <summary>
        /// Rejects a negative int proposed for a column named "Min" in any letter case, by
        /// throwing.
        /// </summary>
        private void custTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {

            if (e.Column.ColumnName.ToUpper() == "MIN")
            {
                if (e.ProposedValue is int && (int)e.ProposedValue < 0)
                    throw new ApplicationException("Min must be >= 0");
            }
        }

        /// <summary>
        /// On add or change, rejects a row whose Min exceeds Max; the check runs only when both
        /// fields hold values, so a row with either one null passes.
        /// </summary>
        private void custTable_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
            {
                if (e.Row["Min"] is DBNull == false && e.Row["Max"] is DBNull == false)
                    if ((int)e.Row["Min"] > (int)e.Row["Max"])
                        throw new ApplicationException("Min must be <= Max");
            }

        }


        private void grid1_Click(object sender, EventArgs e)
        {

        }


        private void grid1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only the first selected region is passed on. With an empty selection the key is
            // ignored.
            if (!grid1.Selection.GetSelectionRegion().Any()) return;
            Range r = grid1.Selection.GetSelectionRegion().First();

            var mc1 = r.Start.Column;
            var mc2 = r.End.Column;
            var mr1 = r.Start.Row;
            var mr2 = r.End.Row;

            // Coordinates are passed as grid1 reports them, including the fixed header row and
            // column, with no conversion to fMap indices.
            mapPar.keyPress(e.KeyValue, mr1, mc1, mr2, mc2);
        }

        /// <summary>
        /// Sends read requests in a fixed order: ids 10 and 11 first, then one request per map row
        /// 0 to 31 with the byte count as id. The sleeps space out the packets, and DoEvents keeps
        /// the form painting while replies update fMap.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            byte[] buf = new byte[11];

            buf[0] = mMapNumber; //mMapNumber
            buf[1] = 10; //id=10
            buf[2] = 0; //Location
            buf[3] = 0;

            _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_READ_LOADING, buf, 4);

            Thread.Sleep(50);
            Application.DoEvents();

            buf[0] = mMapNumber; //mMapNumber
            buf[1] = 11; //id=11
            buf[2] = 0; //Location
            buf[3] = 0;
            _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_READ_LOADING, buf, 4);

            Thread.Sleep(50);
            Application.DoEvents();

            buf[0] = mMapNumber;
            buf[1] = mBytecount;
            buf[2] = 1;
            // Overwritten for each row by the loop below; byte 3 stays 100 in every row request.
            buf[3] = 100;

            for (int r = 0; r <= 31; r++)
            {
                buf[2] = (byte)r;
                _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_READ_LOADING, buf, 4);
                Thread.Sleep(15);
                Application.DoEvents();
            }

        }

        private delegate void SetTextCallback(string text, object o);
        private delegate void SetCheckBoxCallback(int value, object o);
        private delegate void SetComboBoxCallback(int value, object o);

        /// <summary>
        /// Called from any thread; if the caller is off the UI thread it re-invokes itself there.
        /// On the UI thread it sets the TextBox text and resets the background to white.
        /// </summary>
        private void SetText(string text, object o)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text, o });
            }
            else
            {
                if (o is System.Windows.Forms.TextBox)
                {
                    ((System.Windows.Forms.TextBox)o).Text = text;
                    ((System.Windows.Forms.TextBox)o).BackColor = System.Drawing.Color.White;
                }
            }
        }

        /// <summary>
        /// Same marshalling as SetText. A CheckBox is ticked only when value is exactly 1; any
        /// other value clears it.
        /// </summary>
        private void SetCheckBox(int value, object o)
        {

            if (this.InvokeRequired)
            {
                SetCheckBoxCallback d = new SetCheckBoxCallback(SetCheckBox);
                this.Invoke(d, new object[] { value, o });
            }
            else
            {
                if (o is System.Windows.Forms.CheckBox)
                {
                    ((System.Windows.Forms.CheckBox)o).Checked = value == 1;
                }
            }
        }

        /// <summary>
        /// Same marshalling as SetText; value is used directly as the ComboBox SelectedIndex.
        /// </summary>
        private void SetComboBox(int value, object o)
        {

            if (this.InvokeRequired)
            {
                SetComboBoxCallback d = new SetComboBoxCallback(SetComboBox);
                this.Invoke(d, new object[] { value, o });
            }
            else
            {
                if (o is System.Windows.Forms.ComboBox)
                {
                    ((System.Windows.Forms.ComboBox)o).SelectedIndex = value;
                }
            }
        }



        /// <summary>
        /// Handles parameter events from every form, so it returns early when no target control is
        /// attached and acts only on parameters in this form's group.
        /// </summary>
        public void SampleEventHandler(object sender, ParamEventArgs e)
        {
            if (e.eeData.obj == null) return;
            Console.WriteLine(_group + " Param Handler: value:  " + e.eeData.obj.GetType()?.ToString() + " " + e.eePar.value.ToString());
            if (e.eePar.group == _group) //param origin
            {
                // The shown value is value times scale in invariant culture: value 12 with scale
                // 0.5 gives "6", with a dot as decimal separator when one is needed.
                if (e.eeData.obj is System.Windows.Forms.TextBox) SetText((e.eePar.value * e.eePar.scale).ToString(System.Globalization.CultureInfo.InvariantCulture), e.eeData.obj);
                else if (e.eeData.obj is System.Windows.Forms.CheckBox) SetCheckBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                else if (e.eeData.obj is System.Windows.Forms.ComboBox) SetComboBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
            }
        }

        /// <summary>
        /// Bitwise | binds tighter than &amp;&amp;, so this reads as: the number matches mMapNumber
        /// and the size is mBytecount, 10 or 11.
        /// </summary>
        private bool MapIdentifier(int Number, int size)
        {
            if (Number == mMapNumber && size == mBytecount | (Number == mMapNumber && size == 10) | (Number == mMapNumber && size == 11))
                return true;


            return false;
        }


        public void MapEventHandler(object sender, MAPEventArgs e)
        {

            // Works on a copy, because the byte swaps below would otherwise change the array that
            // other subscribers receive.
            byte[] LMAPDATA = new byte[e.rawdata.Length];
            Buffer.BlockCopy(e.rawdata, 0, LMAPDATA, 0, e.rawdata.Length);

            // Reply layout: byte 0 is the map number, byte 1 the id or byte count, byte 2 the row,
            // and cell data starts at byte 4.
            if (!MapIdentifier(LMAPDATA[0], LMAPDATA[1])) return;


            int i = 0;

            if (LMAPDATA[1] == 10)
            {
                for (int x = 4; x < LMAPDATA.Length; x++, x++)
                {

                    i = i + 1;
                    Array.Reverse(LMAPDATA, x, 2);
                    Int16 value = BitConverter.ToInt16(LMAPDATA, x);
                }
                return;

            }

            if (LMAPDATA[1] == 11)
            {
                for (int x = 4; x < LMAPDATA.Length; x++, x++)
                {

                    i = i + 1;
                    Array.Reverse(LMAPDATA, x, 2);
                    Int16 value = BitConverter.ToInt16(LMAPDATA, x);
                }
                return;
            }


            // Walks the payload; i counts cells, so the column is i - 1 whatever the step between
            // cells is.
            for (int x = 4; x < LMAPDATA.Length; x++)
            {
                i = i + 1;

                if (LMAPDATA[1] == 2)
                {
                    // Two-byte cells arrive high byte first; swapping them lets BitConverter, on a
                    // little-endian machine, read 0x01 0x2C as 300. The x + 1 below then skips the
                    // second byte of the pair.
                    Array.Reverse(LMAPDATA, x, 2);
                    Int16 value = BitConverter.ToInt16(LMAPDATA, x);
                    // Byte 2 selects the row, so it must stay below fMap's first dimension of 33.
                    fMap[LMAPDATA[2], i - 1] = value;
                    x = x + 1;
                }
                else if (LMAPDATA[1] == 1)
                {
                    int value = LMAPDATA[x];
                    fMap[LMAPDATA[2], i - 1] = value;
                }


            }
            // fMap is bound to the grid, so this repaints the new row; if MAPEvent is raised off
            // the UI thread, this call relies on the cross-thread check that initGrid disables.
            grid1.Invalidate();
        }
        /// <summary>
        /// Builds a single-cell write from 1-based grid coordinates: r = 1, c = 1 addresses row 0,
        /// column 0. Two-byte maps send a 6-byte packet, others a 5-byte one.
        /// </summary>
        private void onlineSend(int c, int r)
        {
            byte[] buf = new byte[10];


            buf[0] = mMapNumber;
            buf[1] = mBytecount;
            buf[2] = (byte)(r-1);
            buf[3] = (byte)(c-1);
            if (mBytecount == 2)
            {
                short value = 0;

                byte[] b1 = BitConverter.GetBytes(value);
                buf[4] = Convert.ToByte(value / 256);
                buf[5] = Convert.ToByte(b1[0] - (byte)(value / 256 * 256));

                _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_WRITE_LOADING, buf, 6);
            }
            else
            {
                short value = 0;
                buf[4] = (byte)value;

                _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_WRITE_LOADING, buf, 5);
            }


        }

        private void frmMapsDataSource_FormClosing(object sender, FormClosingEventArgs e)
        {

             // A user's close only hides the form. The instance and its event subscriptions
             // therefore stay alive, and the window can be shown again.
             if (e.CloseReason == CloseReason.UserClosing)
            {
                Hide();     // Hide the form
                e.Cancel = true;        // Set this so the form does not get closed down
            }



        }

        /// <summary>
        /// Keeps the four data buttons 10 pixels below the grid; button1 is not moved.
        /// </summary>
        private void frmMapsDataSource_Resize(object sender, EventArgs e)
        {
            btnRead.Top = grid1.Top + grid1.Height + 10;
            btnWrite.Top = grid1.Top + grid1.Height + 10;
            btnOpen.Top = grid1.Top + grid1.Height + 10;
            btnSave.Top = grid1.Top + grid1.Height + 10;
        }
        private void btnWrite_Click(object sender, EventArgs e)
        {
            this.Text = "Sending  data";

            byte[] buf = new byte[301];

            // Walks all 1024 cells in row order: i = 33 gives row 33 / 32 = 1 and column 33 - 32 =
            // 1.
            for (int i = 0; i <= m_MAPLOADCount * m_MAPRPMCount - 1; i++)
            {

                {

                        buf[0] = mMapNumber;
                        buf[1] = mBytecount;
                        byte row = Convert.ToByte((i) / 32);
                        byte col = Convert.ToByte(i - (row) * 32);
                        buf[2] = row;
                        buf[3] = col;

                        row = (byte)(row + 1);
                        col = (byte)(col + 1);

                        // The cell's double is truncated to int here, so 12.9 is sent as 12.
                        int value = (int)fMap[buf[2], buf[3]];
                        if (mBytecount == 2)
                        {

                            // Sent high byte first, as the reply handler expects: 300 goes out as
                            // 0x01 then 0x2C.
                            byte[] b1 = BitConverter.GetBytes((Int16)value);
                            buf[4] = b1[1];
                            buf[5] = b1[0];

                            // Rough progress in the title: 1023 cells span about 0 to 100, so i =
                            // 510 shows 50.
                            this.Text = "Sending MAP: " + (i / 10.2).ToString() + " %";
                            _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_WRITE_LOADING, buf, 6);

                            Thread.Sleep(5);

                        }
                        else
                        {

                            // One-byte cells are clamped to 0..255 first, so -5 is sent as 0 and
                            // 300 as 255.
                            if (value < 0) value = 0;
                            if (value > 255) value = 255;
                            buf[4] = (byte)value;

                            this.Text = "Sending MAP: " + (i / 10.2).ToString() + " %";
                            _com.sendElnebex4ComPacket((int)Command.ELNEBEX_CMD_WRITE_LOADING, buf, 5);

                            Thread.Sleep(5);
                        }
                        // Lets the title and grid repaint between packets, since the loop runs on
                        // the UI thread.
                        Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Adds 1 to each of the 32 by 32 cells in use, leaving the spare row and column unchanged,
        /// then redraws the bound grid.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            for (int row = 0; row < 32; row++)
            {
                for (int col = 0; col < 32; col++)
                {
                    fMap[row, col] += 1;
                }
            }
            grid1.Refresh();
        }

        private void grid1_BindingContextChanged(object sender, EventArgs e)
        {

        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Only the parameter loader receives the chosen file; fMap and the grid are not
            // changed here.
            if (dlg.ShowDialog() == DialogResult.OK) clsELNEBEX4par.loadParamsFromFile(dlg.FileName);

        }
    }
}
