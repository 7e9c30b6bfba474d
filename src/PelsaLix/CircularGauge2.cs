/*
 * Hosts an AquaGauge dial in a user control with a transparent window, so controls beneath it show
 * through, and keeps its configuration as a semicolon-separated settings string. Load calls
 * addGauge, which styles the gauge, applies the stored string through initWithSettings and adds
 * the gauge as a child; getSettins serializes the same fields back. Painting is reduced to
 * refreshing the child gauge, and Redraw rebuilds the window handle when a full repaint is needed.
 * Right-button drag moves the control, right double-click opens the editor, and both raise
 * MyGlobalEvent.FireGaugeEvent.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class CircularGauge2 : UserControl {
		/// <summary>
		/// Becomes true when the editor returns No, after which the control disposes itself.
		/// </summary>
		public bool tuhoa { get; set; }
		private clsData item;
		/// <summary>
		/// Drag anchor recorded at mouse-down, relative to the control.
		/// </summary>
		private Point mDown { get; set; }
		/// <summary>
		/// Kept so addGauge can apply settings that were assigned before Load.
		/// </summary>
		private string strSettings = "";

		private AquaControls.AquaGauge gauge = new AquaControls.AquaGauge();
		/// <summary>
		/// Readout and needle multipliers, both 1 until fields 13 and 14 of a settings string
		/// replace them.
		/// </summary>
		private float digitalScale = 1f;
		private float valueScale = 1f;

		public CircularGauge2()
		{
			InitializeComponent();
			// The gauge is placed at (0,0), so its event coordinates equal the control's and the
			// shared handlers give the same drag result.
			gauge.MouseMove += CircularGauge2_MouseMove;
			gauge.MouseDown += CircularGauge2_MouseDown;
			gauge.MouseDoubleClick += CircularGauge2_MouseDoubleClick;

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		protected override CreateParams CreateParams {
			get {
				var cp = base.CreateParams;
				// Adds the Win32 extended style WS_EX_TRANSPARENT, so sibling windows beneath
				// paint first and show through this control.
				cp.ExStyle = cp.ExStyle | 0x20;
				return cp;
			}
		}

		/// <summary>
		/// Only the child gauge is refreshed; the control draws nothing of its own.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (gauge != null) {
				gauge.Refresh();
			}
		}

		/// <summary>
		/// Left empty so no background is painted over what lies beneath the transparent window.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Recreating the handle rebuilds the window with the transparent style and forces a full
		/// repaint.
		/// </summary>
		public void Redraw()
		{
			RecreateHandle();
		}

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
		/// Needle gets valueScale times the input and the readout digitalScale times it; the getter
		/// returns the scaled needle value, so with valueScale 2 setting 10 reads back as 20.
		/// </summary>
		public float Value {
			get { return Convert.ToSingle(gauge.Value); }
			set {
				gauge.Value = valueScale * value;
				gauge.DigitalValue = digitalScale * value;
			}
		}

		/// <summary>
		/// Setting applies the string immediately and repaints; getting builds a fresh string from
		/// current state.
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
		/// Styles the dial, fixes sizes at 207 and 220 pixels, applies stored settings, then adds
		/// the gauge. Scale label decimals are not recomputed here or in initWithSettings, so they
		/// stay 0.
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

			initWithSettings(strSettings);
			Controls.Add(gauge);
		}

		/// <summary>
		/// Reads name, top, left, max, min, both threshold ranges and both scales from fields 0,
		/// 3-6, 8-9, 11-14; threshold colors are fixed. Exceptions are swallowed, leaving any
		/// fields set before the failure in place.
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
					// A blank name is stored as "NoInit" and reappears in getSettins.
					gauge.Name = string.IsNullOrWhiteSpace(st[0]) ? "NoInit" : st[0];
					digitalScale = float.Parse(st[13], System.Globalization.CultureInfo.InvariantCulture);
					valueScale = float.Parse(st[14], System.Globalization.CultureInfo.InvariantCulture);
					// With equal scales, MaxValue 80 gives 2 readout decimals and 800 gives 1;
					// unequal scales keep the earlier setting.
					if (digitalScale == valueScale && gauge.MaxValue < 100) {
						gauge.DigitalValueDecimalPlaces = 2;
					} else if (digitalScale == valueScale && gauge.MaxValue < 1000) {
						gauge.DigitalValueDecimalPlaces = 1;
					}
				}
			} catch (Exception) {}
		}

		/// <summary>
		/// Field order matches initWithSettings, with invariant-culture numbers and a trailing
		/// "cGauge" marker.
		/// </summary>
		private string getSettins()
		{
			return itemName + ";" + this.Height.ToString() + ";" + this.Width.ToString() + ";" + this.Top.ToString() + ";" + this.Left.ToString() + ";" + gauge.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold1Color.ToString() + ";" + gauge.Threshold1Start.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold1Stop.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold2Color.ToString() + ";" + gauge.Threshold2Start.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + gauge.Threshold2Stop.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + digitalScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + valueScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";cGauge";
		}

		/// <summary>
		/// Settings are applied through addGauge before the painting styles are switched on.
		/// </summary>
		private void CircularGauge2_Load(object sender, EventArgs e)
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
		/// Right double-click edits in place: OK with an "Aqua gauge" type applies new settings and
		/// rebinds the data item by name; No sets tuhoa, and the control is disposed after the
		/// global event fires.
		/// </summary>
		private void CircularGauge2_MouseDoubleClick(object sender, MouseEventArgs e)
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

		private void CircularGauge2_MouseDown(object sender, MouseEventArgs e)
		{
			mDown = e.Location;
		}

		/// <summary>
		/// While the right button is held, the control follows the cursor: anchor (5,5), cursor
		/// (9,7), Left 40 and Top 30 give (44,32).
		/// </summary>
		private void CircularGauge2_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				this.Location = new Point(e.X + this.Left - mDown.X, e.Y + this.Top - mDown.Y);
				this.Refresh();
				MyGlobalEvent.FireGaugeEvent(null);
			}
		}
	}
}
