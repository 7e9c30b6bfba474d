using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
	/// <summary>
	/// Shows one data item's name and value as text. Right-drag moves it and a right double-click
	/// edits or deletes it; both raise the gauge event so that the layout is saved.
	/// </summary>
	public partial class txtGauge : UserControl {
		public bool tuhoa { get; set; }
		protected clsData item;
		private Point mDown { get; set; }
		private string name = "";
		private float value;
		// Fields 5 to 14 of the settings line: max, min, the two threshold ranges with their
		// colours, the digital scale and the value scale.
		private string[] fields = { "100", "0", "Color [LawnGreen]", "0", "0", "Color [Red]", "0", "0", "1", "1" };

		/// <summary>
		/// The gauge kind as frmAddGauge indexes it: 0 text display, 2 status leds.
		/// </summary>
		protected virtual int controlType => 0;

		public txtGauge()
		{
			InitializeComponent();
		}

		public clsData dataItem {
			set {
				item = value;
				if (value != null) {
					itemName = value.name;
				}
			}
		}

		public string itemName {
			get { return name; }
			set {
				name = value;
				ShowValue();
			}
		}

		public float Value {
			get { return value; }
			set {
				this.value = value;
				ShowValue();
			}
		}

		protected float digitalScale => float.Parse(fields[8], CultureInfo.InvariantCulture);

		protected virtual void ShowValue()
		{
			lblValue.Text = name + ": " + (digitalScale * value).ToString("N" + (item == null ? 1 : item.decimals));
		}

		/// <summary>
		/// The 16-field line of CircularGauge: name, height, width, top, left, the ten fields above
		/// and the kind's tag. Setting it places the control at the saved top and left.
		/// </summary>
		public string settings {
			get { return name + ";" + Height + ";" + Width + ";" + Top + ";" + Left + ";" + string.Join(";", fields) + ";" + frmAddGauge.tags[controlType]; }
			set {
				var st = value.Split(';');
				if (st.Length >= 16) {
					Top = Convert.ToInt32(st[3]);
					Left = Convert.ToInt32(st[4]);
					fields = st.Skip(5).Take(10).ToArray();
					itemName = st[0];
				}
			}
		}

		private void txtGauge_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				var f = new frmAddGauge();
				f.controlType = controlType;
				f.editMode = true;
				f.itemSettings = settings;
				var d = f.ShowDialog();
				if (d == DialogResult.OK && f.controlType == controlType) {
					settings = f.getSettings();
					dataItem = clsELNEBEX4data.datas.Where(x => x.name == f.itemName).FirstOrDefault();
				}

				if (d == DialogResult.No) {
					tuhoa = true;
				}
				f.Dispose();
				MyGlobalEvent.FireGaugeEvent(null);
				if (tuhoa) {
					Dispose();
				}
			}
		}

		private void txtGauge_MouseDown(object sender, MouseEventArgs e)
		{
			mDown = e.Location;
		}

		private void txtGauge_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				this.Location = new Point(e.X + this.Left - mDown.X, e.Y + this.Top - mDown.Y);
				this.Refresh();
				MyGlobalEvent.FireGaugeEvent(null);
			}
		}
	}
}
