/*
 * Shows live data from clsELNEBEX4data.datas in a window: a collapsible panel of name/value
 * labels, a trend control fed with chosen items, and user-placed gauges of three kinds. Gauges are
 * built from semicolon-separated settings lines that LoadGauges reads from
 * RealtimeGaugeSettings.ini (or a default file) or that the add dialog supplies. They are written
 * back by a debounced save timer each time the global gauge-changed event fires. A self-restarting
 * timer copies each data value into gauges, labels and trend. Window size and position are stored
 * in application settings on move and resize and restored on load.
 */
using AquaControls;
using GraphLib;
using GraphLib.Views;
using LiveCharts;
using LiveCharts.Configurations;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace PelsaLix
{
    public partial class frmRealtime : Form
    {
        private String CurColorSchema = "GRAY";

        /// <summary>
        /// Field indexes within a semicolon-separated gauge settings line, used by LoadGauges: item
        /// name at 0, Y at 3, X at 4 and the gauge type tag at 15, so a line needs at least 16
        /// fields to reach its type.
        /// </summary>
        public enum E_ParPos
        {
            name = 0,
            Y = 3,
            X = 4,
            Type = 15,
        }
        /// <summary>
        /// Running top edge for the next label pair in panel1; it starts at 10 and grows by a label
        /// height plus 2 for each data item.
        /// </summary>
        int lastTop = 10;
        /// <summary>
        /// Index into RPMhistory that the tick advances, up to 999.
        /// </summary>
        int cnt = 1;
        /// <summary>
        /// Tick counter that wraps to 0 every 100 ticks.
        /// </summary>
        int dataCnt;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Every gauge created by LoadGauges or the add dialog is kept in one of these lists, so
        /// the tick can update it and the save timer can write its settings.
        /// </summary>
        private List<txtGauge> listtxtGauge = new List<txtGauge>();
        private List<CircularGauge> listAqua = new List<CircularGauge>();
        private List<LedGauge> listLed = new List<LedGauge>();
        /// <summary>
        /// Set by ScopeUpdate; while true, the tick leaves the label panel and the trend untouched.
        /// </summary>
        public bool ScopeActive;

        double[] RPMhistory = new double[1000];
        ChartValues<double> RPMhistory2 = new ChartValues<double> { 0 };

        /// <summary>
        /// InitializeComponent must run first, because the rest of the constructor adds labels to
        /// panel1 and toggles it through pictureBox1_Click.
        /// </summary>
        public frmRealtime()
        {
            InitializeComponent();
            // The collections may be null when the settings were never saved, and later code calls
            // Add and Clear on them.
            if (Properties.Settings.Default.GaugeSettingCol == null)
            {
                Properties.Settings.Default.GaugeSettingCol = new StringCollection();
            }

            if (Properties.Settings.Default.AquaSettingsCol == null)
            {
                Properties.Settings.Default.AquaSettingsCol = new StringCollection();
            }
            // Both handlers are removed again in frmRealtime_FormClosing.
            MyGlobalEvent.GaugeSettingChangedEvent += GaugeMoved;
            MyGlobalEvent.ScopeChangedEvent += ScopeUpdate;
            for (int i = 1; i < 1000; i++)
            {
                RPMhistory[i] = 0;
            }

            CustomizedLineSeries();

            // Each item gets a name label at x 5 and a value label at x 150 whose Name is the item
            // name, which lets the tick find it with Controls.Find.
            foreach (clsData d in clsELNEBEX4data.datas)
            {
                Label lb = new Label();
                Label l1 = new Label();
                lb.Text = d.name;
                lb.Left = 5;
                lb.ForeColor = System.Drawing.Color.White;
                l1.ForeColor = System.Drawing.Color.White;
                l1.Left = 150;
                l1.Name = d.name;
                l1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                // lastTop grows before a pair is placed; with a label height of 23 the first pair
                // sits at 35 and the second at 60.
                lastTop = lastTop + l1.Height+ 2;
                l1.Top = lastTop;
                lb.Top = lastTop;
                // The panel grows to 50 past a label only once that label passes its current
                // height: from 172, a label at 180 gives 230, and a later one at 255 gives 305.
                panel1.Height = lastTop > panel1.Height ? lastTop + 50 : panel1.Height;
                panel1.Controls.Add(lb);
                panel1.Controls.Add(l1);
            }

            // The panel's height is not 30 at this point, so this call stores the full height in
            // panel1Height and collapses the panel, and the window opens with it collapsed.
            pictureBox1_Click(null, null);
        }

        /// <summary>
        /// Loads gauges, restores geometry from the "Height;Width;Top;Left" string that the move
        /// and resize handlers store, and marks the window as shown.
        /// </summary>
        private void frmRealtime_Load(object sender, EventArgs e)
        {
            log.Info(" Realtime form Load");
            DoubleBuffered = true;
            LoadGauges();
            pictureBox1.Image = PelsaLix.Properties.Resources.ArrowUp;
            pictureBox1.BringToFront();
            string windowSettings = Properties.Settings.Default.frmRealtimeSettings;
            if (!string.IsNullOrWhiteSpace(windowSettings))
            {
                string[] dataItems = windowSettings.Split(';');
                // Sizes are kept at 300 or more and positions at 10 or more: "200;800;-5;40" gives
                // Height 300, Width 800, Top 10, Left 40.
                if (dataItems.Length >= 4)
                {
                    Height = Math.Max(Convert.ToInt32(dataItems[0]), 300);
                    Width = Math.Max(Convert.ToInt32(dataItems[1]), 300);
                    Top = Math.Max(Convert.ToInt32(dataItems[2]), 10);
                    Left = Math.Max(Convert.ToInt32(dataItems[3]), 10);
                }
            }
            // Cleared again only when the user closes the window, in frmRealtime_FormClosing.
            Properties.Settings.Default.ShowRealtime = true;
            Properties.Settings.Default.Save();
            // The title counts text and circular gauges only; LED gauges are left out.
            this.Text = "Text Gauges: " + listtxtGauge.Count + " Circular Gauges: " + listAqua.Count;
            log.Info(" Realtime form Load Done");
        }

        /// <summary>
        /// Stopping here and starting at the end makes each interval run from the end of the work,
        /// not from its start.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                // Gauges are matched to data items by itemName; a gauge whose name matches no item
                // keeps its last value. An exception ends the gauge pass for this tick, but the
                // label and trend step below still runs.
                foreach (txtGauge g in listtxtGauge)
                {

                    clsData cD = clsELNEBEX4data.datas.Where(x => x.name == g.itemName).FirstOrDefault();
                    if (cD != null)
                    {
                        g.Value = cD.value;
                    }
                }

                foreach (CircularGauge g in listAqua)
                {

                    clsData cD = clsELNEBEX4data.datas.Where(x => x.name == g.itemName).FirstOrDefault();
                    if (cD != null)
                    {
                        g.Value = cD.value;
                    }
                }

                foreach (LedGauge g in listLed)
                {
                    clsData cD = clsELNEBEX4data.datas.Where(x => x.name == g.itemName).FirstOrDefault();
                    if (cD != null)
                    {
                        g.Value = cD.value;
                    }
                }
            }
            catch (Exception)
            {

            }

            if (!ScopeActive)
            {
                foreach (clsData d in clsELNEBEX4data.datas)
                {
                    // Each data item needs a label with its name, created in the constructor. An
                    // item added to clsELNEBEX4data.datas after construction has no label, and Find
                    // returns nothing for it.
                    panel1.Controls.Find(d.name, false).FirstOrDefault().Text = d.getValue();
                    // Fixed trend channels: RPM goes to 0 divided by 100 (3000 plots as 30),
                    // Lambda to 1, Throttle to 2, Inj to 3 and Ign Adv to 4. Other items only
                    // update their label.
                    if (d.name == "RPM")
                    {
                        ucTrend.AddValue(0, d.value / 100f);
                    }
                    else if (d.name == "Lambda")
                    {
                        ucTrend.AddValue(1, d.value);
                    }
                    else if (d.name == "Throttle")
                    {
                        ucTrend.AddValue(2, d.value);
                    }
                    else if (d.name == "Inj")
                    {
                        ucTrend.AddValue(3, d.value);
                    }
                    else if (d.name == "Ign Adv")
                    {
                        ucTrend.AddValue(4, d.value);
                    }
                }
            }

            // cnt runs from 2 to 999 and stores 1000 minus itself, so index 2 holds 998 and index
            // 999 holds 1; after that the array stays as it is.
            if (cnt < 999)
            {
                cnt++;
                RPMhistory[cnt] = 1000 - cnt;
            }
            double[] zeroes = new double[1000];
            for (int i = 0; i < 1000; i++)
            {
                zeroes[i] = 5;
            }

            dataCnt++;
            if (dataCnt >= 100)
            {
                dataCnt = 0;
                new ChartValues<double>().AddRange(zeroes);
                new ChartValues<double>().AddRange(RPMhistory);
            }

            timer1.Start();
        }

        private void CustomizedLineSeries()
        {
            new ChartValues<double>().AddRange(RPMhistory);

        }

        #region GraphLib

        /// <summary>
        /// With auto-scaling the raw x is shown as an integer; otherwise x is divided by 200 and
        /// marked with a double quote, so x 1000 shows as 5".
        /// </summary>
        string RenderXLabel(DataSource s, int idx)
        {
            if (s.AutoScaleX)
            {
                return ((int)(s.Samples[idx].x)).ToString();
            }
            else
            {
                return ((int)(s.Samples[idx].x / 200)).ToString() + "\"";
            }
        }

        /// <summary>
        /// Formats to one decimal place: 3.14159 shows as 3.1.
        /// </summary>
        string RenderYLabel(DataSource s, float value)
        {
            return String.Format("{0:0.0}", value);
        }

        /// <summary>
        /// Shifts every y one place left, renumbers x to the index, and puts the new value last
        /// with x equal to Length. For y values a,b,c,d and value v it gives b,c,d,v with x
        /// 0,1,2,4. Invoke runs the refresh on the UI thread, which needs the form's handle to
        /// exist.
        /// </summary>
        protected void updateTrendData(DataSource src, int idx, float value)
        {
            int i;

            /* update data source */

            /* scroll data samples */
            for (i = 0; i < (src.Length - 1); i++)
            {
                src.Samples[i].x = i;
                src.Samples[i].y = src.Samples[i + 1].y;
            }

            /* update last entry */
            src.Samples[src.Length - 1].x = src.Length;
            src.Samples[src.Length - 1].y = value;

            /* perform a graph refresh */
            this.Invoke((MethodInvoker)RefreshGraph);
        }

        private void RefreshGraph()
        {
        }

        #endregion

        /// <summary>
        /// The dialog's itemType picks the gauge kind; each new gauge starts at (400, 600) on top
        /// of the other controls. Only text gauges add an "X;Y;name;type" entry to GaugeSettingCol
        /// at once, such as "400;600;...". The save timer later clears that collection and rebuilds
        /// it from each gauge's settings. LED gauges get no dataItem here, and the dialog is
        /// disposed whichever button closed it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmAddGauge frm = new frmAddGauge();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.itemType == "Text display")
                {

                    txtGauge g = new txtGauge();
                    this.Controls.Add(g);
                    g.settings = frm.getSettings();
                    g.Left = 400;
                    g.Top = 600;
                    g.dataItem = clsELNEBEX4data.datas.Where(x => x.name == frm.itemName).FirstOrDefault();
                    g.Show();
                    listtxtGauge.Add(g);
                    g.BringToFront();
                    
                    Properties.Settings.Default.GaugeSettingCol.Add(string.Format("{0};{1};{2};{3}",
                        g.Location.X, g.Location.Y, g.itemName, g.GetType().ToString()));
                    Properties.Settings.Default.Save();
                }
                else if (frm.itemType == "Aqua gauge")
                {
                    CircularGauge g = new CircularGauge();
                    this.Controls.Add(g);
                    g.settings = frm.getSettings();
                    g.Left = 400;
                    g.Top = 600;
                    g.dataItem = clsELNEBEX4data.datas.Where(x => x.name == frm.itemName).FirstOrDefault();
                    g.Show();
                    listAqua.Add(g);
                    g.BringToFront();
                }
                else if (frm.itemType == "Status Leds")
                {
                    LedGauge g = new LedGauge();
                    this.Controls.Add(g);
                    g.settings = frm.getSettings();
                    g.Left = 400;
                    g.Top = 600;
                    g.Show();
                    listLed.Add(g);
                    g.BringToFront();
                }
            }
            frm.Dispose();
        }

        /// <summary>
        /// Any failure reading the main file falls back to the default file with a message; if
        /// neither can be read, no gauges are made. Each line is split on ';' and its field 15
        /// picks tGauge, cGauge or lGauge; any other tag is ignored. The gauge gets the whole line
        /// as its settings.
        /// </summary>
        private void LoadGauges()
        {
            string[] lines = null;
            try
            {
                lines = System.IO.File.ReadAllLines("RealtimeGaugeSettings.ini");
            }
            catch (Exception)
            {
                if (System.IO.File.Exists("RealtimeGaugeSettingsDefault.ini"))
                {
                    lines = System.IO.File.ReadAllLines("RealtimeGaugeSettingsDefault.ini");
                    System.Windows.Forms.MessageBox.Show("RealtimeGaugeSettings.ini Not found, Using Default theme.");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("RealtimeGaugeSettings.ini and RealtimeGaugeSettingsDefault.ini Not found");
                }
            }

            if (lines != null)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] parts = lines[i].Split(';');
                    // Lines with 3 to 15 fields pass this test but have no field 15, so they land
                    // in the per-line catch. There they are logged, and the other lines still
                    // load.
                    if (parts.Length >= 3)
                    {
                        try
                        {
                            if (parts[(int)E_ParPos.Type] == "tGauge")
                            {
                                // For text gauges X and Y are clamped at 0 and then set to 200
                                // when zero, so "-3" logs as 200. These values appear only in the
                                // log line; this branch does not move the gauge.
                                int X = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.X]));
                                int Y = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.Y]));
                                X = X <= 0 ? 200 : X;
                                Y = Y <= 0 ? 200 : Y;
                                txtGauge g = new txtGauge();
                                g.settings = lines[i];
                                this.Controls.Add(g);
                                // dataItem is null when no data item has the name in field 0.
                                g.dataItem = clsELNEBEX4data.datas.Where(xr => xr.name == parts[(int)E_ParPos.name]).FirstOrDefault();
                                g.Show();
                                g.Parent = this;
                                listtxtGauge.Add(g);
                                g.BringToFront();
                                log.Info(parts[(int)E_ParPos.Type] + " " + parts[(int)E_ParPos.name] + " " + X.ToString() + " " + Y.ToString());
                            }
                            else if (parts[(int)E_ParPos.Type] == "cGauge")
                            {
                                CircularGauge g = new CircularGauge();
                                this.Controls.Add(g);
                                g.settings = lines[i];
                                if (parts.Length >= 3)
                                {
                                    // Circular and LED gauges are placed from fields 4 and 3,
                                    // clamped at 0, so "-20" puts the edge at 0.
                                    g.Left = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.X]));
                                    g.Top = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.Y]));
                                    log.Info(parts[(int)E_ParPos.Type] + " " + parts[(int)E_ParPos.name] + " " + g.Left.ToString() + " " + g.Top.ToString());
                                }
                                g.Show();
                                g.Parent = this;
                                listAqua.Add(g);
                                g.BringToFront();
                            }
                            else if (parts[(int)E_ParPos.Type] == "lGauge")
                            {
                                LedGauge g = new LedGauge();
                                this.Controls.Add(g);
                                g.settings = lines[i];
                                if (parts.Length >= 3)
                                {
                                    g.Left = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.X]));
                                    g.Top = Math.Max(0, Convert.ToInt32(parts[(int)E_ParPos.Y]));
                                    log.Info(parts[(int)E_ParPos.Type] + " " + parts[(int)E_ParPos.name] + " " + g.Left.ToString() + " " + g.Top.ToString());
                                }
                                g.Show();
                                g.Parent = this;
                                listLed.Add(g);
                                g.BringToFront();
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("LoadGauges:", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each of 51 timing entries, it appends one zero sample per started thousand of the
        /// entry's value and then a spike of 90 to channel 0. An entry of 2500 gives 3 zeros and
        /// then 90. e.timeArray needs at least 51 entries.
        /// </summary>
        public void ScopeUpdate(object sender, ScopeEventArgs e)
        {
            ScopeActive = true;
            for (int j = 0; j < 51; j++)
            {
                for (int i = 0; i < e.timeArray[j] / 1000d; i++)
                {
                    ucTrend.AddValue(0, 0f);
                }
                ucTrend.AddValue(0, 90f);
            }
        }

        /// <summary>
        /// Restarting the 500 ms timer on every event means the save runs once, 500 ms after the
        /// last of a burst, such as the many events of a drag.
        /// </summary>
        public void GaugeMoved(object sender, EventArgs e)
        {
            timerSaveGaugeSettings.Stop();
            timerSaveGaugeSettings.Start();
        }

        /// <summary>
        /// Full panel height remembered while the panel is collapsed to 30.
        /// </summary>
        int panel1Height = 0;
        /// <summary>
        /// A height of exactly 30 is read as collapsed: it restores the stored height, otherwise it
        /// stores the height and collapses to 30.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (panel1.Height == 30)
            {
                panel1.Height = panel1Height;
                pictureBox1.Image = PelsaLix.Properties.Resources.ArrowUp;
            }
            else
            {
                panel1Height = panel1.Height;
                panel1.Height = 30;
                pictureBox1.Image = PelsaLix.Properties.Resources.ArrowDown;
            }
        }

        /// <summary>
        /// Writes the same "Height;Width;Top;Left" string that frmRealtime_Load reads back.
        /// </summary>
        private void frmRealtime_ResizeEnd(object sender, EventArgs e)
        {
            Properties.Settings.Default.frmRealtimeSettings = string.Format("{0};{1};{2};{3}",
                                Height.ToString(), Width.ToString(), Top.ToString(), Left.ToString());
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Runs on every Move event, so dragging the window saves the settings each time.
        /// </summary>
        private void frmRealtime_Move(object sender, EventArgs e)
        {
            Properties.Settings.Default.frmRealtimeSettings = string.Format("{0};{1};{2};{3}",
                                Height.ToString(), Width.ToString(), Top.ToString(), Left.ToString());
            Properties.Settings.Default.Save();
        }

        private void frmRealtime_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A closed window takes no more gauge or scope events, so it cannot overwrite the
            // layout that a new window saves.
            MyGlobalEvent.GaugeSettingChangedEvent -= GaugeMoved;
            MyGlobalEvent.ScopeChangedEvent -= ScopeUpdate;
            // Only a user-initiated close clears ShowRealtime; other close reasons keep the true
            // value set in frmRealtime_Load.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Properties.Settings.Default.ShowRealtime = false;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Builds an AquaGauge named after the item with a fixed look: range 0 to 10, a green band
        /// from 0 to 7.5 and a red band from 8 to 10, at (500, 400). It goes into no gauge list, so
        /// the tick does not update it and the save timer does not write it.
        /// </summary>
        private void addAquaGauge(clsData d)
        {
            AquaGauge _AquaGauge = new AquaGauge();
            _AquaGauge.BackColor = System.Drawing.Color.Transparent;
            _AquaGauge.DecimalPlaces = 0;
            _AquaGauge.DialAlpha = 255;
            _AquaGauge.DialBorderColor = System.Drawing.Color.SlateGray;
            _AquaGauge.DialColor = System.Drawing.Color.MidnightBlue;
            _AquaGauge.DialText = d.name;
            _AquaGauge.DialTextColor = System.Drawing.Color.Gold;
            _AquaGauge.DialTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _AquaGauge.DialTextVOffset = 0;
            _AquaGauge.DigitalValue = 0F;
            _AquaGauge.DigitalValueBackAlpha = 1;
            _AquaGauge.DigitalValueBackColor = System.Drawing.Color.White;
            _AquaGauge.DigitalValueColor = System.Drawing.Color.Orange;
            _AquaGauge.DigitalValueDecimalPlaces = 0;
            _AquaGauge.Glossiness = 70F;
            _AquaGauge.PointerColor = System.Drawing.Color.Black;
            _AquaGauge.RimAlpha = 255;
            _AquaGauge.RimColor = System.Drawing.Color.Gold;
            _AquaGauge.ScaleColor = System.Drawing.Color.Gold;
            _AquaGauge.ScaleFontSizeDivider = 22;
            _AquaGauge.TabIndex = 2;
            _AquaGauge.Value = 0F;
            _AquaGauge.ValueToDigital = false;
            _AquaGauge.Size = new System.Drawing.Size(207, 207);
            _AquaGauge.Location = new System.Drawing.Point(500, 400);
            _AquaGauge.Threshold1Color = System.Drawing.Color.LawnGreen;
            _AquaGauge.Threshold1Start = 0F;
            _AquaGauge.Threshold1Stop = 7.5F;
            _AquaGauge.Threshold2Color = System.Drawing.Color.Red;
            _AquaGauge.Threshold2Start = 8F;
            _AquaGauge.Threshold2Stop = 10F;
            _AquaGauge.Name = d.name;
            _AquaGauge.MaxValue = 10F;
            _AquaGauge.MinValue = 0F;
            this.Controls.Add(_AquaGauge);
            _AquaGauge.BringToFront();
        }

        /// <summary>
        /// Stops itself so that each burst of gauge events gives one save. It clears the two
        /// settings collections before refilling them so entries are not doubled. It skips gauges
        /// whose tuhoa flag is set and writes circular, text and then LED settings. Circular ones
        /// also go to AquaSettingsCol, text ones to GaugeSettingCol, and LED ones only to the file.
        /// </summary>
        private void timerSaveGaugeSettings_Tick(object sender, EventArgs e)
        {
            timerSaveGaugeSettings.Stop();
            // Each settings string is ended with "\n", which ReadAllLines in LoadGauges splits
            // back into lines.
            string lines = "";
            Properties.Settings.Default.AquaSettingsCol.Clear();
            foreach (CircularGauge g in listAqua)
            {
                if (!g.tuhoa)
                {
                    Properties.Settings.Default.AquaSettingsCol.Add(g.settings);
                    lines += g.settings + "\n";
                }
            }

            Properties.Settings.Default.GaugeSettingCol.Clear();
            foreach (txtGauge g in listtxtGauge)
            {
                if (!g.tuhoa)
                {
                    Properties.Settings.Default.GaugeSettingCol.Add(g.settings);
                    lines += g.settings + "\n";
                }
            }

            foreach (LedGauge g in listLed)
            {
                if (!g.tuhoa)
                {
                    lines += g.settings + "\n";
                }
            }

            // WriteAllText replaces the whole file, so it holds only the gauges listed above.
            System.IO.File.WriteAllText("RealtimeGaugeSettings.ini", lines);

            Properties.Settings.Default.Save();
            log.Info("Save realtime settings DONE");
        }
    }
}
