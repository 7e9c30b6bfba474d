using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class txtGauge {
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
			lblValue = new Label();
			SuspendLayout();
			//
			//lblValue
			//
			lblValue.Dock = DockStyle.Fill;
			lblValue.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
			lblValue.ForeColor = Color.Gold;
			lblValue.Name = "lblValue";
			lblValue.TextAlign = ContentAlignment.MiddleLeft;
			lblValue.MouseDoubleClick += txtGauge_MouseDoubleClick;
			lblValue.MouseDown += txtGauge_MouseDown;
			lblValue.MouseMove += txtGauge_MouseMove;
			//
			//txtGauge
			//
			AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(64, 64, 64);
			Controls.Add(lblValue);
			Name = "txtGauge";
			Size = new Size(200, 30);
			MouseDoubleClick += txtGauge_MouseDoubleClick;
			MouseDown += txtGauge_MouseDown;
			MouseMove += txtGauge_MouseMove;
			ResumeLayout(false);
		}

		protected Label lblValue;
	}
}
