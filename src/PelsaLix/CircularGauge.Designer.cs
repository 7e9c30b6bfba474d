using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class CircularGauge {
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
			//CircularGauge
			//
			AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "CircularGauge";
			Size = new Size(280, 237);
			Load += CircularGauge_Load;
			MouseDoubleClick += CircularGauge_MouseDoubleClick;
			MouseDown += CircularGauge_MouseDown;
			MouseMove += CircularGauge_MouseMove;
			ResumeLayout(false);
		}
	}
}
