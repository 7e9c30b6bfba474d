/*
 * Wraps an AquaGauge dial in a user control that the user can drag and reconfigure, and stores its
 * layout as a semicolon-separated settings string. The settings setter and Load both feed
 * initWithSettings, which parses the string into gauge range, thresholds and scale factors;
 * getSettins writes the same fields back in the same order. The dial only appears after Load,
 * because addGauge adds the gauge to Controls there. Mouse events from both the control and the
 * child gauge go to the same handlers, and each drag or edit raises MyGlobalEvent.FireGaugeEvent.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class CircularGauge : UserControl {
		/// <summary>
		/// Set when the edit dialog returns No; the double-click handler then disposes the control.
		/// </summary>
		public bool tuhoa { get; set; }
		private clsData item;
		/// <summary>
		/// Cursor position at mouse-down, in control coordinates, used as the drag anchor.
		/// </summary>
		private Point mDown { get; set; }
		/// <summary>
		/// Last string given to settings; addGauge reapplies it on Load, so settings assigned
		/// before the control loads still take effect.
		/// </summary>
		private string strSettings = "";

		private AquaControls.AquaGauge gauge = new AquaControls.AquaGauge();
		/// <summary>
		/// Multipliers for incoming values: digitalScale for the numeric readout, valueScale for
		/// the needle. Both default to 1 and are read from fields 13 and 14 of the settings string.
		/// </summary>
		private float digitalScale = 1f;
		private float valueScale = 1f;

		public CircularGauge()
		{
			InitializeComponent();
			// The gauge sits at (0,0) inside the control, so its mouse coordinates match the
			// control's and the same handlers can serve both.
			gauge.MouseMove += CircularGauge_MouseMove;
			gauge.MouseDown += CircularGauge_MouseDown;
			gauge.MouseDoubleClick += CircularGauge_MouseDoubleClick;
		}

		/// <summary>
		/// Write-only; binds the data item and uses its name as both gauge name and dial caption.
		/// </summary>
		public clsData dataItem {
			set {
				item = value;
				gauge.Name = value.name;
				gauge.DialText = value.name;
				this.Refresh();
			}
		}

		public string itemName {
			get { return gauge.Name; }
			set {
				gauge.Name = value;
				gauge.DialText = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// The getter returns the needle value after scaling, not the value last assigned. With
		/// valueScale 0.5 and digitalScale 1, setting 40 moves the needle to 20, shows 40 in the
		/// readout and reads back as 20.
		/// </summary>
		public float Value {
			get { return Convert.ToSingle(gauge.Value); }
			set {
				gauge.Value = valueScale * value;
				gauge.DigitalValue = digitalScale * value;
			}
		}

		/// <summary>
		/// Reading serializes the current state; writing stores the string, applies it at once and
		/// repaints the dial.
		/// </summary>
		public string settings {
			get { return getSettins(); }
			set {
				strSettings = value;
				initWithSettings(value);
				gauge.Refresh();
			}
		}

		/// <summary>
		/// Sets fixed dial styling and a 207 pixel gauge inside a 220 pixel control, then applies
		/// the stored settings and adds the gauge as a child.
		/// </summary>
		private void addGauge(clsData d)
		{
			gauge.BackColor = Color.Transparent;
			gauge.DecimalPlaces = 0;
			gauge.DialAlpha = 255;
			gauge.DialBorderColor = Color.SlateGray;
			gauge.DialColor = Color.MidnightBlue;
			gauge.DialTextColor = Color.Gold;
			gauge.DialTextFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
			gauge.DialTextVOffset = 0;
			gauge.DigitalValue = 0f;
			gauge.DigitalValueBackAlpha = 1;
			gauge.DigitalValueBackColor = Color.White;
			gauge.DigitalValueColor = Color.Orange;
			gauge.DigitalValueDecimalPlaces = 0;
			gauge.Glossiness = 70f;
			gauge.PointerColor = Color.Black;
			gauge.RimAlpha = 255;
			gauge.RimColor = Color.Gold;
			gauge.ScaleColor = Color.Gold;
			gauge.ScaleFontSizeDivider = 22;
			gauge.TabIndex = 2;
			gauge.Value = 0f;
			gauge.ValueToDigital = false;
			gauge.Size = new Size(207, 207);

			this.Width = 220;
			this.Height = 220;
			// These choices use the gauge's MaxValue at this moment; initWithSettings below
			// recomputes them with its own limits when the string parses. Readout decimals change
			// only when both scales are equal; otherwise they stay 0.
			if (digitalScale == valueScale && gauge.MaxValue < 100) {
				gauge.DigitalValueDecimalPlaces = 2;
			} else if (digitalScale == valueScale && gauge.MaxValue < 1000) {
				gauge.DigitalValueDecimalPlaces = 1;
			}

			// Scale label decimals: MaxValue 50 gives 1 here, but initWithSettings uses the limits
			// 10 and 25, so the same 50 ends up with 0 after a successful parse.
			if (gauge.MaxValue < 25) {
				gauge.DecimalPlaces = 2;
			} else if (gauge.MaxValue < 100) {
				gauge.DecimalPlaces = 1;
			} else {
				gauge.DecimalPlaces = 0;
			}

			initWithSettings(strSettings);
			Controls.Add(gauge);
		}

		/// <summary>
		/// Field order: 0 name, 3 top, 4 left, 5 max, 6 min, 8 and 9 first threshold, 11 and 12
		/// second threshold, 13 digital scale, 14 value scale. Height, width (1, 2) and colors (7,
		/// 10) are not read; the colors are fixed to green and red. Any exception from a short or
		/// non-numeric string is swallowed, so fields assigned before the failing one keep their
		/// new values.
		/// </summary>
		private void initWithSettings(string s)
		{
			try {
				var st = s.Split(';');
				if (st.Length >= 3) {
					itemName = st[0];
					gauge.DialText = st[0];
					gauge.Size = new Size(207, 207);
					this.Top = Convert.ToInt32(st[3]);
					this.Left = Convert.ToInt32(st[4]);
					gauge.Location = new Point(0, 0);

					gauge.MaxValue = float.Parse(st[5], System.Globalization.CultureInfo.InvariantCulture);
					gauge.MinValue = float.Parse(st[6], System.Globalization.CultureInfo.InvariantCulture);
					gauge.Threshold1Color = Color.LawnGreen;
					gauge.Threshold1Start = float.Parse(st[8], System.Globalization.CultureInfo.InvariantCulture);
					gauge.Threshold1Stop = float.Parse(st[9], System.Globalization.CultureInfo.InvariantCulture);
					gauge.Threshold2Color = Color.Red;
					gauge.Threshold2Start = float.Parse(st[11], System.Globalization.CultureInfo.InvariantCulture);
					gauge.Threshold2Stop = float.Parse(st[12], System.Globalization.CultureInfo.InvariantCulture);
					// A blank name becomes "NoInit", which itemName and getSettins then report.
					gauge.Name = string.IsNullOrWhiteSpace(st[0]) ? "NoInit" : st[0];
					digitalScale = float.Parse(st[13], System.Globalization.CultureInfo.InvariantCulture);
					valueScale = float.Parse(st[14], System.Globalization.CultureInfo.InvariantCulture);
					// Example: equal scales with MaxValue 50 give 2 readout decimals, 500 gives 1,
					// and 5000 leaves the previous count.
					if (digitalScale == valueScale && gauge.MaxValue < 100) {
						gauge.DigitalValueDecimalPlaces = 2;
					} else if (digitalScale == valueScale && gauge.MaxValue < 1000) {
						gauge.DigitalValueDecimalPlaces = 1;
					}

					if (gauge.MaxValue < 10) {
						gauge.DecimalPlaces = 2;
					} else if (gauge.MaxValue < 25) {
						gauge.DecimalPlaces = 1;
					} else {
						gauge.DecimalPlaces = 0;
					}
				}
			} catch (Exception) {}
		}

		/// <summary>
		/// Writes 16 fields in the order initWithSettings reads them, ending with the "cGauge"
		/// marker. Numbers use the invariant culture so the string parses the same on any locale;
		/// colors use Color.ToString.
		/// </summary>
		private string getSettins()
		{
			return itemName + ";" + this.Height.ToString() + ";" + this.Width.ToString() + ";" + this.Top.ToString() + ";" + this.Left.ToString() + ";" + gauge.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold1Color.ToString() + ";" + gauge.Threshold1Start.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold1Stop.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold2Color.ToString() + ";" + gauge.Threshold2Start.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold2Stop.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + digitalScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + valueScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";cGauge";
		}

		/// <summary>
		/// addGauge runs first so the stored settings are applied before the gauge is shown; the
		/// style flags then enable double-buffered, transparent painting.
		/// </summary>
		private void CircularGauge_Load(object sender, EventArgs e)
		{
			addGauge(item);
			BackColor = Color.Transparent;
			gauge.Parent = this;

			DoubleBuffered = true;
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			gauge.BackColor = Color.Transparent;
		}

		/// <summary>
		/// Right double-click opens the edit dialog preloaded with the current settings. OK for an
		/// "Aqua gauge" reapplies the dialog's settings and rebinds to the data item with the
		/// chosen name; No marks the control for removal. The global event fires while the control
		/// is still undisposed, with tuhoa already set.
		/// </summary>
		private void CircularGauge_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				var f = new frmAddGauge();
				f.controlType = 1;
				f.editMode = true;
				f.itemSettings = getSettins();
				var d = f.ShowDialog();
				if (d == System.Windows.Forms.DialogResult.OK && f.itemType == "Aqua gauge") {
					settings = f.getSettings();
					dataItem = clsELNEBEX4data.datas.Where(x => x.name == f.itemName).FirstOrDefault();
				}

				if (d == System.Windows.Forms.DialogResult.No) {
					tuhoa = true;
				}
				f.Dispose();
				MyGlobalEvent.FireGaugeEvent(null);
				if (tuhoa) {
					Dispose();
				}
			}
		}

		private void CircularGauge_MouseDown(object sender, MouseEventArgs e)
		{
			mDown = e.Location;
		}

		/// <summary>
		/// Right-button drag moves the control by the cursor's offset from mDown. Pressed at
		/// (10,10) with the cursor now at (15,12), Left 100 and Top 50 give (105,52); since the
		/// control moves with the cursor, the offset returns to mDown and each event moves it only
		/// by the new delta.
		/// </summary>
		private void CircularGauge_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				this.Location = new Point(e.X + this.Left - mDown.X, e.Y + this.Top - mDown.Y);
				this.Refresh();
				MyGlobalEvent.FireGaugeEvent(null);
			}
		}
	}
}
