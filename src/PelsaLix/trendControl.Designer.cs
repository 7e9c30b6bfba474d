using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class trendControl {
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
			//trendControl
			//
			AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			AutoScaleMode = AutoScaleMode.Font;
			DoubleBuffered = true;
			Name = "trendControl";
			Size = new Size(531, 296);
			ResumeLayout(false);
		}
	}
}
