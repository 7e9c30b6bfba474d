using System;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
    /// <summary>
    /// Chooses a gauge kind, its data item, scale limits, threshold ranges and scales. In edit
    /// mode it starts from the gauge's settings line and offers Delete (DialogResult.No).
    /// </summary>
    public partial class frmAddGauge : Form
    {
        public static readonly string[] kinds = { "Text display", "Aqua gauge", "Status Leds" };
        public static readonly string[] tags = { "tGauge", "cGauge", "lGauge" };

        // The 16 fields of a settings line; height, width, top, left and the colours are kept
        // from the edited gauge.
        private string[] fields = { "", "0", "0", "0", "0", "100", "0", "Color [LawnGreen]", "0", "0", "Color [Red]", "0", "0", "1", "1", "" };

        public frmAddGauge()
        {
            InitializeComponent();
            cmbType.Items.AddRange(kinds);
            cmbType.SelectedIndex = 0;
            cmbItem.Items.AddRange(clsELNEBEX4data.datas.Select(x => x.name).ToArray());
            cmbItem.SelectedIndex = 0;
            ShowFields();
        }

        public string itemType => cmbType.Text;

        public string itemName => cmbItem.Text;

        public int controlType
        {
            get { return cmbType.SelectedIndex; }
            set { cmbType.SelectedIndex = value; }
        }

        public bool editMode
        {
            set { btnDelete.Visible = value; }
        }

        public string itemSettings
        {
            set
            {
                var st = value.Split(';');
                if (st.Length >= 16)
                {
                    fields = st;
                    cmbItem.SelectedItem = st[0];
                    ShowFields();
                }
            }
        }

        private TextBox[] Boxes()
        {
            // Indexed like fields: max 5, min 6, threshold 1 at 8-9, threshold 2 at 11-12, scales 13-14.
            return new TextBox[] { null, null, null, null, null, txtMax, txtMin, null, txtT1Start, txtT1Stop, null, txtT2Start, txtT2Stop, txtDigitalScale, txtValueScale };
        }

        private void ShowFields()
        {
            var boxes = Boxes();
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i] != null) boxes[i].Text = fields[i];
            }
        }

        public string getSettings()
        {
            var boxes = Boxes();
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i] != null) fields[i] = boxes[i].Text.Replace(',', '.');
            }
            fields[0] = itemName;
            return string.Join(";", fields.Take(15)) + ";" + tags[controlType];
        }
    }
}
