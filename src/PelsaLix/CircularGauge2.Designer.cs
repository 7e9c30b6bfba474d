using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class CircularGauge2 {
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			//
			//CircularGauge2
			//
			AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "CircularGauge";
			Size = new Size(280, 237);
			Load += CircularGauge2_Load;
			MouseDoubleClick += CircularGauge2_MouseDoubleClick;
			MouseDown += CircularGauge2_MouseDown;
			MouseMove += CircularGauge2_MouseMove;
			ResumeLayout(false);
		}
	}
}
