using System.Drawing;
using System.Windows.Forms;

namespace PelsaLix
{
	public partial class LedGauge {
		private void InitializeComponent()
		{
			SuspendLayout();
			//
			//LedGauge
			//
			Controls.Remove(lblValue);
			DoubleBuffered = true;
			Name = "LedGauge";
			Size = new Size(166, 62);
			ResumeLayout(false);
		}
	}
}
