/*
 * Builds the main window around one settings object, one data object, one serial port and one link
 * object that wraps that port. It then makes a parameter window for each distinct parameter group
 * and an editor, table and array window for each map, each reached from a menu item whose Tag
 * holds the form. Connecting opens the chosen port at 115200 baud and starts a timer that polls
 * the link on every tick and shows the receive rate. Saving first pulls the map editors' cells
 * into the maps before writing the file.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
    /// <summary>
    /// Main window: creates the settings, the data and the link, owns a parameter window for each
    /// group and a map editor for each map, and opens the other screens from its menu.
    /// </summary>
    public partial class frmMain : Form
    {
        private clsELNEBEX4par par;
        private clsELNEBEX4data data;
        private SerialPort port;
        private clsCOM com;
        private List<frmParameters> parForms = new List<frmParameters>();
        private List<frmMaps> mapForms = new List<frmMaps>();
        private frmRealtime realtime;

        public frmMain()
        {
            InitializeComponent();
            par = new clsELNEBEX4par();
            data = new clsELNEBEX4data();
            port = new SerialPort();
            // The link gets the same SerialPort instance that btnConnect_Click opens, closes and
            // renames, and timerComm_Tick passes that instance again to newCommCheck.
            com = new clsCOM(port, par);

            // Distinct keeps one window per group. For example, parameters in groups A, A and B
            // give two windows and two menu entries.
            foreach (string group in clsELNEBEX4par.parCollection.Select(x => x.group).Distinct())
            {
                frmParameters f = new frmParameters(com, group);
                f.Owner = this;
                parForms.Add(f);
                // The Tag carries the form, so one ShowForm handler serves every entry.
                menuSettings.DropDownItems.Add(group, null, ShowForm).Tag = f;
            }
            foreach (clsMap m in clsELNEBEX4par.mapCollection)
            {
                frmMaps f = new frmMaps(m, com);
                f.Owner = this;
                mapForms.Add(f);
                ToolStripMenuItem item = new ToolStripMenuItem(m.label + " (" + m.group + ")");
                item.DropDownItems.Add("Editor", null, ShowForm).Tag = f;
                // Only the menu Tags refer to the table and array windows. They are not in
                // mapForms, so menuReadAll_Click and SaveParams do not call them.
                item.DropDownItems.Add("Table", null, ShowForm).Tag = new frmMapsTable(m, com) { Owner = this };
                item.DropDownItems.Add("Array", null, ShowForm).Tag = new frmMapsDataSource(m, com) { Owner = this };
                menuMaps.DropDownItems.Add(item);
            }
            comboPorts.Items.AddRange(SerialPort.GetPortNames().OrderBy(x => x).ToArray());
            // With no ports found, nothing is selected, and btnConnect_Click then leaves a closed
            // port closed.
            if (comboPorts.Items.Count > 0) comboPorts.SelectedIndex = 0;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.ShowRealtime)
            {
                menuRealtime_Click(null, null);
            }
        }

        private void ShowForm(object sender, EventArgs e)
        {
            // Every menu item wired to this handler carries a Form in its Tag, so the cast holds
            // for them.
            Form f = (Form)((ToolStripItem)sender).Tag;
            f.Show();
            f.BringToFront();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // One button toggles the link. Polling stops before the port closes, so no tick
                // reads a closed port.
                if (port.IsOpen)
                {
                    timerComm.Stop();
                    port.Close();
                }
                else if (comboPorts.SelectedItem != null)
                {
                    port.PortName = comboPorts.SelectedItem.ToString();
                    port.BaudRate = 115200;
                    port.Open();
                    timerComm.Start();
                }
            }
            catch (Exception ex)
            {
                // A failed open shows its message. The button text below is set from port.IsOpen
                // either way, so it matches the real state.
                MessageBox.Show(ex.Message, "COM");
            }
            btnConnect.Text = port.IsOpen ? "Disconnect" : "Connect";
        }

        private void timerComm_Tick(object sender, EventArgs e)
        {
            // Mono raises no DataReceived, so the port is polled here.
            if (port.IsOpen)
            {
                com.newCommCheck(port);
            }
            // The rate label updates on every tick, including after a disconnect until the timer
            // stops.
            lblRate.Text = "Rx: " + clsCOM.RxPacketRate.ToString() + " /s";
        }

        private void menuRealtime_Click(object sender, EventArgs e)
        {
            if (realtime == null || realtime.IsDisposed)
            {
                realtime = new frmRealtime();
                realtime.Owner = this;
            }
            realtime.Show();
            realtime.BringToFront();
        }

        private void menuFlash_Click(object sender, EventArgs e)
        {
            // Disconnecting releases the port, so the flash programmer can open the same port name
            // taken from the combo.
            if (port.IsOpen) btnConnect_Click(null, null);
            new frmFlashProgrammer(comboPorts.Text).Show();
        }

        private void menuReadAll_Click(object sender, EventArgs e)
        {
            foreach (frmParameters f in parForms) f.readAllParams();
            foreach (frmMaps f in mapForms) f.readAllParams();
        }

        private void menuLogging_Click(object sender, EventArgs e)
        {
            clsELNEBEX4data.saveFileActive = menuLogging.Checked;
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                clsELNEBEX4par.loadParamsFromFile(openFileDialog1.FileName);
            }
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                SaveParams(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Takes the map editors' cells into the maps, then writes the maps and settings.
        /// </summary>
        public void SaveParams(string fileName)
        {
            // Cells edited in a map editor reach the file only after this pull.
            foreach (frmMaps f in mapForms) f.refreshParams();
            clsELNEBEX4par.saveParamsToFile(fileName);
        }

        private void menuImport_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                new clsParamFile().OpenParamFile(openFileDialog1.FileName);
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerComm.Stop();
            // Data logging is switched off on close regardless of the menu check.
            clsELNEBEX4data.saveFileActive = false;
            if (port.IsOpen)
            {
                port.Close();
            }
        }
    }
}
