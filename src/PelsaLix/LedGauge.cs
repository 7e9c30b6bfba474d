using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	/// <summary>
	/// Status leds: one lamp for each bit of the item's 16-bit value, lit when the bit is set. Bit
	/// 1 is the lowest, as frmParameters counts them. Moves and edits as txtGauge does.
	/// </summary>
	public partial class LedGauge : txtGauge {
		private static readonly Font lampFont = new Font("Microsoft Sans Serif", 6.75f);

		protected override int controlType => 2;

		public LedGauge()
		{
			InitializeComponent();
		}

		protected override void ShowValue()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ushort bits = (ushort)Convert.ToInt32(Value);
			TextRenderer.DrawText(e.Graphics, itemName, lampFont, new Point(2, 2), Color.Gold);
			for (int i = 0; i < 16; i++) {
				Rectangle r = new Rectangle(4 + (i % 8) * 20, 20 + (i / 8) * 20, 14, 14);
				e.Graphics.FillEllipse((bits & (1 << i)) != 0 ? Brushes.LightGreen : Brushes.DimGray, r);
				TextRenderer.DrawText(e.Graphics, (i + 1).ToString(), lampFont, r, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}
	}
}
