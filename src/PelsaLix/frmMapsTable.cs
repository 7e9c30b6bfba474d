using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using SourceGrid;
using DevAge.ComponentModel;
using log4net.Repository.Hierarchy;
using System.Globalization;
using System.Linq;
using System.Text;
using GraphLib;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using SourceGrid.Conditions;
using SourceGrid.Selection;
using SourceGrid;
using SourceGrid.Utils;
using TextBox = System.Windows.Forms.TextBox;
using Point = System.Drawing.Point;


namespace PelsaLix
{
	public partial class frmMapsTable : Form
	{
		const int m_numberOfrows = 1000000;
		private Random rnd = new Random();

		// public param
		public string _group { get; set; } = null;
		public clsMap mapPar { get; set; }
		public string mlabel { get; set; }
		public byte mMapNumber { get; set; }   //59/60
		public byte mBytecount { get; set; }  //1/2

		int m_MAPLOADCount = 32;
		int m_MAPRPMCount = 32;

		System.Data.DataTable m_Table;
		bool closing;
        private clsCOM _com;

		private delegate void SetCheckBoxCallback(int value, object o);
		private delegate void SetComboBoxCallback(int value, object o);
		private delegate void SetTextCallback(string text, object o);


		public frmMapsTable(clsMap mapP, clsCOM com)
		{
			InitializeComponent();

            mapPar = mapP; 
            // Both are sent as single bytes at the head of every packet.
            mMapNumber = (byte)mapPar.mapNro;
            mBytecount = (byte)mapPar.byteCount;
            _com = com;

            _group = mapPar.label;
            mlabel = mapPar.label;

            // Subscribed once, in the constructor, and left when the form is disposed. Because a
            // user's close only hides the form, the handlers keep running while it is hidden.
            MyGlobalEvent.MyParamEvent += new EventHandler<ParamEventArgs>(SampleEventHandler);

            MyGlobalMapEvent.MAPEvent += new EventHandler<MAPEventArgs>(MapEventHandler);
            Disposed += delegate { MyGlobalEvent.MyParamEvent -= SampleEventHandler; MyGlobalMapEvent.MAPEvent -= MapEventHandler; };

            this.Text = mapPar.label;
        }

		private void frmMapsTable_Load(object sender, EventArgs e)
		{
			m_Table = new DataTable("MAP 32x32");
			for (int i = 0; i < 32; i++)
			{
				// Column names are 0, 350, 700 and so on, up to 10850.
				string ii = (350 * i).ToString();
				m_Table.Columns.Add(ii, typeof(float));
			}


            AddRows(0, 31);


            // init gridview
            grid1.SelectionMode = GridSelectionMode.Row;  // Row
            grid1.Selection.EnableMultiSelection = true;
            grid1.FixedColumns = 1;
            grid1.FixedRows = 1;


			// show data
			BoundDataView view = new BoundDataView(mapPar.m_Table.DefaultView);
			// The grid binds to mapPar.m_Table, not to the m_Table built above.
			grid1.DataSource = view;  // DataSource binding and automatic column creation.

			for (int r = 1; r < grid1.Rows.Count; r++)
			{
				SourceGrid.CellContext rowHeaderCell = new SourceGrid.CellContext(grid1, new Position(r, 0));
				for (int c = 1; c < grid1.Columns.Count; c++)
				{
					// The cell editors are turned off, so values change only through keys passed
					// to mapPar.keyPress.
					grid1.Columns[c].DataCell.Editor.EnableEdit = false;
				}
			}
			 

			Thread th = new Thread(CreateData);
			th.Start();


        }


		void initGrid()
		{


		}


		private void UpdateTotalRowCount(IPerformanceCounter counter)
		{
			if (counter == null)
				toolStripStatusLabelRowCount.Text = String.Format("Row count: {0}", grid1.Rows.Count);
			else
				toolStripStatusLabelRowCount.Text = String.Format("Row count: {0}. added in {1} ms", grid1.Rows.Count, counter.GetMilisec());
		}

		private void AddRow(int id)
		{
			int rndint = rnd.Next(0, m_numberOfrows);

			var numCols = 32;  // 32
			var newValues = new object[numCols];
			for (var colI = 0; colI < numCols; colI++)
			{
				newValues[colI] = colI + 0.1;
			}
			m_Table.Rows.Add(newValues);

		}


		private void AddRows(int from, int to)
		{
			for (int i = from; i <= to; i++)
				AddRow(i);
		}

		private void CreateData()
		{
		}




		private void custTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			if (e.Column.ColumnName.ToUpper() == "MIN" &&
				e.ProposedValue is int &&
				(int)e.ProposedValue < 0)
				throw new ApplicationException("Min must be >= 0");
		}

		private void custTable_RowChanging(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				if (!(e.Row["Min"] is System.DBNull) &&
					!(e.Row["Max"] is System.DBNull)
					&& ((int)e.Row["Min"]) > ((int)e.Row["Max"]))
					throw new ApplicationException("Min must be <= Max");
			}
		}

		private void grid1_Click(object sender, EventArgs e)
		{
		}

		private void grid1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyValue == (int)Keys.OemMinus) // The '-' key
			{
				var ss = mapPar.scale;
			}
			else
			{
				var ss = mapPar.scale;
			}

			 // A key with nothing selected changes nothing. Rcount and Ccount hold the range's End
			 // position, not a count.
			 if (!grid1.Selection.GetSelectionRegion().Any()) return;
			 var range = grid1.Selection.GetSelectionRegion().First();

			var Cstart = range.Start.Column;
			var Ccount = range.End.Column;
			var Rstart = range.Start.Row;
			var Rcount = range.End.Row;

			string dialogText = "KeyDown " + e.KeyValue.ToString() + " shift:" + e.Shift.ToString() + " ctrl: " + e.Control.ToString()
			   + "R: " + Rstart.ToString() + " C: " + Cstart.ToString();

			this.Text = dialogText;

			// hold key UP allowed , test: speed up table editing
			mapPar.keyPress(e.KeyValue, Rstart, Cstart, Rcount, Ccount);

		}



		private void btnRead_Click(object sender, EventArgs e)
		{
			byte[] data = new byte[11];

            // get x-axise values first
			data[0] = mMapNumber;       // MAP Identifier
			// 10 asks for the x-axis values and 11 for the y-axis. MapEventHandler recognises
			// replies by the same codes.
			data[1] = 10;
			data[2] = 0;    // Row 1-34
			data[3] = 0;    // Column 1-34
			// Command 102 is used for reads and 113 for writes. The last argument is how many
			// bytes of data to send.
			_com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, data, 4);    // MAP cmd
			Thread.Sleep(50);
			Application.DoEvents();


            // get y-axise values
            data[0] = mMapNumber;       // MAP Identifier
            data[1] = 11;
            data[2] = 0;    // Row 1-34
            data[3] = 0;    // Column 1-34
            _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, data, 4);    // MAP cmd
            Thread.Sleep(50);
            Application.DoEvents();


            data[0] = mMapNumber;       // MAP Identifier
			data[1] = mBytecount;
			data[2] = 1;    // Row 1-34
			data[3] =100;    // Column 1-34

			// One request per row, 0 to 31. Only the first four bytes are sent, and the rows
			// arrive later through MapEventHandler. DoEvents keeps the form painting between the
			// sleeps.
			for (int r = 0; r <= 31; r++)
			{
				data[2] = (byte)r;
				_com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_READ_LOADING, data, 4);    // MAP cmd, last two are offset and byte count on response
				Thread.Sleep(15);
				Application.DoEvents();
			}
		}



		private void SetText(string text, object o)
		{
			// InvokeRequired compares the thread ID of the
			// calling thread to the thread ID of the creating thread.
			// If these threads are different, it returns true.
			if (this.InvokeRequired)
			{
				SetTextCallback d = new SetTextCallback(SetText);
				// Invoke blocks the calling thread until the UI thread runs the delegate. While
				// btnRead_Click or btnWrite_Click sleeps on the UI thread, the caller waits.
				this.Invoke(d, new object[] { text, o });
			}
			else
			{
				if (o is System.Windows.Forms.TextBox)
				{
					((TextBox)o).Text = text;
					((TextBox)o).BackColor = Color.White;
				}

			}

		}

		private void SetCheckBox(int value, object o)
		{
			// InvokeRequired compares the thread ID of the
			// calling thread to the thread ID of the creating thread.
			// If these threads are different, it returns true.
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

		private void SetComboBox(int value, object o)
		{
			// InvokeRequired compares the thread ID of the
			// calling thread to the thread ID of the creating thread.
			// If these threads are different, it returns true.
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



		//   parameter event from ECu class
		public void SampleEventHandler(object sender, ParamEventArgs e)
        {
            // strange, object shouldn't take in to event
            if (e.eeData.obj == null)
                return;


            Console.WriteLine(_group + " Param Handler: value:  " + e.eeData.obj.GetType()?.ToString() + " " + e.eePar.value.ToString());


            // Only parameters whose group equals this map's label touch controls. Text boxes show
            // value * scale in invariant culture, so value 25 with scale 0.1 shows "2.5".
            if (e.eePar.group == _group)
            {
                if (e.eeData.obj is System.Windows.Forms.TextBox)
                {
                    SetText((e.eePar.value * e.eePar.scale).ToString(CultureInfo.InvariantCulture), e.eeData.obj);
                }
                else if (e.eeData.obj is System.Windows.Forms.CheckBox)
                {
                    // SetCheckBox checks the box only for 1. Any other value clears it.
                    SetCheckBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                }
                else if (e.eeData.obj is System.Windows.Forms.ComboBox)
                {
                    SetComboBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                }
            }

        }








        private bool MapIdentifier(int Number, int size)
        {

            // Accepts a reply only for this map number, and only if its second byte is this map's
            // byte count or 10 or 11, the axis codes requested in btnRead_Click.
            if ((Number == mMapNumber && size == mBytecount)||(Number == mMapNumber && size == 10)|| (Number == mMapNumber && size == 11))
				return true;

			return false;
        }
        public void MapEventHandler(object sender, MAPEventArgs e)
        {

            // The event is global and every open map form receives the same rawdata. Array.Reverse
            // below swaps bytes in place, so it works on a copy and leaves the array seen by other
            // subscribers unchanged.
            byte[] data = new byte[e.rawdata.Length];
            Buffer.BlockCopy(e.rawdata, 0, data, 0, e.rawdata.Length);
            int reallength = 0;

            // MAP Number dosen't match the current one
            if (!MapIdentifier(data[0], data[1]))
                return;

            // Axis reply. Values start at byte 4, two bytes each, high byte first. Reversing each
            // pair lets BitConverter read them on little-endian Windows: 01 2C becomes 2C 01 and
            // reads as 300. An odd payload length makes the last Reverse throw.
            if (data[1] == 10)
            {
                for (int idx = 4; idx < data.Length;)
                {
                    reallength++;
                    // This is more elegant solution, but the byte order isn't always what it's expected
                    Array.Reverse(data, idx, 2);
                    short value;
                    value = BitConverter.ToInt16(data, idx);
                    idx += 2;
                }
                return;
            }

            if (data[1] == 11)
            {
                for (int idx = 4; idx < data.Length;)
                {
                    reallength++;
                    // This is more elegant solution, but the byte order isn't always what it's expected
                    Array.Reverse(data, idx, 2);
                    short value;
                    value = BitConverter.ToInt16(data, idx);
                    idx += 2;
                }
                return;
            }
            // if 2 byte data

            int rowI = 0;
            // For word maps, idx also steps inside the body, so each pass takes two bytes. For
            // byte maps it takes one.
            for (int idx = 4; idx < data.Length; idx++)
			{
                reallength++;

                // word= 2 byte
                if (data[1] == 2)
                {
                    // This is more elegant solution, but the byte order isn't always what it's expected
                    Array.Reverse(data, idx, 2);
                    short value;
                    value = BitConverter.ToInt16(data, idx);
                    mapPar.setValue(data[2], reallength - 1, value);
                    idx++;
           
                }
                if (data[1] == 1)
                {
                    var ddd = data[idx];
                    mapPar.setValue(data[2], reallength - 1, ddd);
                }

            }
        }

        // online update
        private void onlineSend(int c, int r)
		{
			byte[] data = new byte[10];

			data[0] = mMapNumber;       // MAP Identifier
			data[1] = mBytecount;
			// The grid has one fixed header row and one fixed header column, so grid positions are
			// 1-based and the packet takes 0-based ones. Grid row 1 goes out as row 0.
			data[2] = (byte)(r - 1);    // Row 1-16
			data[3] = (byte)(c - 1);    // Column 1-16

			if (mBytecount == 2)
			{
				// convert from short to 2 bytes
				int newValue = 0;
				// The high byte is value / 256 and the low byte is the rest. 300 gives 1 and 44.
				// Convert.ToByte throws if either part is outside 0..255.
				newValue /= 256;
				data[4] = Convert.ToByte(newValue);        // Cell Data high byte


				short sourceVariable = 0;
				short remainder = 0;
				remainder = Convert.ToInt16(sourceVariable - (newValue * 256));
				data[5] = Convert.ToByte(remainder);        // Cell Data low byte
				_com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, data, 6);
			}
			else
			{
				int iTest = 0;
				data[4] = (byte)(iTest);  // cell data byte ***
				_com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, data, 5);
			}


		}



		private void frmMapsTable_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason != CloseReason.UserClosing)
			{

			}
			else
			{
				this.Hide();
				// A user's close becomes a hide, so the same instance, its
				// table and its subscriptions are reused when the form is shown again.
				e.Cancel = true; // this cancels the close event.
			}

		}

		private void frmMapsTable_Resize(object sender, EventArgs e)
		{
			// Keeps the buttons 10 pixels below the grid.
			btnRead.Top = grid1.Top + grid1.Height + 10;
			btnWrite.Top = grid1.Top + grid1.Height + 10; ;
			btnOpen.Top = grid1.Top + grid1.Height + 10;
			btnSave.Top = grid1.Top + grid1.Height + 10; ;
		}

		private void btnWrite_Click(object sender, EventArgs e)
		{
			this.Text = "Sending  data";
			byte y;
			byte i;

            int iTest;
            // 2 byte lisäys!

            byte[] data = new byte[301];

            // c runs from 0 to 1023. The row is c / 32 and the column is c % 32, so c = 70 gives
            // row 2, column 6.
            for (int c = 0; c <= m_MAPLOADCount * m_MAPRPMCount-1; c++)    // if 16*16<=> one page transfer  *4bytes = 1024 bytes
                {
				data[0] = mMapNumber;       // MAP Identifier
				data[1] = mBytecount;
                data[2] = y = System.Convert.ToByte(c / 32);
                data[3] = i = System.Convert.ToByte(c - (data[2] * 32));    // Column 1-16
                y = (byte)(y + 1);          // Row 1-34
                i = (byte)(i + 1);          // Column 1-34

                // convert from short to 2 bytes and send to ecu
                iTest = Convert.ToInt32(mapPar.m_Table.Rows[data[2]][data[3]]);

                if (mBytecount == 2)
                {
                    int newValue = (short)iTest;
                    // GetBytes is little-endian on Windows, so newValueBytes[1] is the high byte and
                    // goes out first, the same order the reply parser expects. 300 gives
                    // newValueBytes {2C, 01}, so data[4] is 01 and data[5] is 2C.
                    byte[] newValueBytes = BitConverter.GetBytes((short)newValue);
                    data[4] = newValueBytes[1];

                    data[5] = newValueBytes[0];

                    // 1023 / 10.2 is about 100.3, so the last packet shows just over 100 %.
                    this.Text = "Sending MAP: " + (c / 10.2).ToString() + " %";
                    _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, data, 6);
                    Thread.Sleep(5);
                }
                else
                {
                    // Clamped to 0..255 so that the byte cast cannot wrap: 300 is sent as 255 and
                    // -5 as 0.
                    iTest = System.Math.Max(0, System.Math.Min(255, iTest));
                    data[4] = (byte)(iTest);  // cell data byte ***
                    this.Text = "Sending MAP: " + (c / 10.2).ToString() + " %";
                    _com.sendElnebex4ComPacket((byte)Command.ELNEBEX_CMD_WRITE_LOADING, data, 5);
                    Thread.Sleep(5);

                }
				Application.DoEvents();


			}

		}




		private void grid1_Validating(object sender, CancelEventArgs e)
		{

		}

		private void button1_Click(object sender, EventArgs e)
		{

            m_Table.Rows[3][5] = 3.4;
		}

		private void grid1_Paint(object sender, PaintEventArgs e)
		{

		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			if (dlg.ShowDialog() == DialogResult.OK) clsELNEBEX4par.loadParamsFromFile(dlg.FileName);

		}
	}
}
