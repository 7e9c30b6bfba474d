using System;
using System.Globalization;
using System.Windows.Forms;

namespace PelsaLix
{
    /// <summary>
    /// Asks for a value that multiplies or is added to the selected map cells. Value stays 0 on
    /// Cancel; ValueType 1 multiplies and 2 adds.
    /// </summary>
    public partial class frmMapModDialog : Form
    {
        public double Value { get; private set; }
        public int ValueType { get; private set; }

        public frmMapModDialog(string unit)
        {
            InitializeComponent();
            lblUnit.Text = unit;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            double v;
            double.TryParse(txtValue.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
            Value = v;
            ValueType = rbMultiply.Checked ? 1 : 2;
            DialogResult = DialogResult.OK;
        }
    }
}
