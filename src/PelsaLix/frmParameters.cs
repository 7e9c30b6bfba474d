/*
 * Builds an editing window for one parameter group from clsELNEBEX4par.parCollection and moves its
 * values to and from the device through the clsCOM passed in. The constructor adds one row per
 * parameter (check box, combo box or text boxes), either directly on panel1 or on tab pages when
 * the group's first parameter names a tab. The read buttons mark controls yellow and call
 * ReadEE_data. SampleEventHandler receives MyParamEvent notifications and writes each value into
 * the control of the same name on the UI thread. The write buttons call WriteEE_data per control
 * and then send a packet with code 117, while a 300 ms timer refreshes the live-data labels that
 * addDataIndicator registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PelsaLix
{
    public class frmParameters : Form
    {

        /// <summary>
        /// Filters parameters by their group field everywhere in the form and also becomes the
        /// window title.
        /// </summary>
        public string _group { get; set; }

        /// <summary>
        /// One shared tooltip, shown by TextBox_MouseEnter for whichever text box the pointer
        /// enters.
        /// </summary>
        private ToolTip tip = new ToolTip();
        /// <summary>
        /// Set only when the TabControl is created; TextBox_MouseEnter uses it to choose a vertical
        /// tooltip offset of 32 instead of 12.
        /// </summary>
        bool TabExists = false;
        /// <summary>
        /// Running y position of the latest row in the current container; each new tab page resets
        /// it to 10, but switching back to panel1 keeps the current value.
        /// </summary>
        int lastTop = 0;
        /// <summary>
        /// x position of the latest text box; text boxes with index 2 or more are placed right of
        /// it on the same row.
        /// </summary>
        int lastLeft = 0;
        TabControl tab;
        /// <summary>
        /// Tab text of the most recent page; a page is created only when p.tab differs from it, so
        /// a tab name that reappears after another tab gets a second page.
        /// </summary>
        string oldTabName;
        /// <summary>
        /// Relations that have live-value labels; stays null until the first one is added, and the
        /// timer tick returns early while it is null.
        /// </summary>
        List<clsDataRel> listData;
        clsCOM _com;

        private IContainer components;
        private Button btnReadAll;
        private Button btnWriteAll;
        private Panel panel1;
        private System.Windows.Forms.Timer timerDataCheck;
        private Button btnRead;
        private Button btnWrite;
        private Button btnReset;

        public frmParameters(clsCOM com,string group)
        {
            _com = com;
            _group = group;
            InitializeComponent();
            this.Text = _group;
            // Every open parameter form receives every MyParamEvent, so SampleEventHandler filters
            // by group.
            MyGlobalEvent.MyParamEvent += SampleEventHandler;
            // Removing the handler on dispose keeps the event source from calling into a disposed
            // form.
            Disposed += delegate { MyGlobalEvent.MyParamEvent -= SampleEventHandler; };
            
            // Container that receives the next row; it starts as panel1 and switches to each new
            // tab page.
            Control tmpcont = panel1;
            
            
            // tab is always null at this point, so only the first parameter of the group decides
            // whether a TabControl exists.
            if(clsELNEBEX4par.parCollection.Where(x => x.group == _group).FirstOrDefault().tab != "" && tab == null) //create tabControl if the first parameter of the group contains Tab Property
            {
                tab = new TabControl();
                tab.Top = 0;
                tab.Left = 0;
                tab.Width = 500;
                tab.Multiline = true;
                tab.SelectedIndexChanged += tab_SelectedIndexChanged;
                panel1.Controls.Add(tab);
                TabExists = true;
            }

            // Rows appear in the order of the collection, so parameters of one tab need to be
            // consecutive.
            foreach (clsPar p in clsELNEBEX4par.parCollection.Where(x => x.group == _group))
            {
                if (p.tab != "" && oldTabName != p.tab) //create a new tabpage when the Tab Property changes
                {
                    TabPage tabp = new TabPage();
                    
                    tabp.Top = 30;
                    tabp.Left = 0;
                    tabp.Text = p.tab;
                    tabp.Name = p.getName() + "_TAB";
                    lastTop = 10;//top property resets
                    lastLeft = 0;
                    tmpcont = tabp;
                    tab.Controls.Add(tabp); 
                    
                    oldTabName = p.tab; // if next parameter is the part of new tavbpage Tab
                }
                else if (p.tab == "")
                {
                    // Parameters with no tab go onto panel1 and continue from the current lastTop.
                    tmpcont = panel1; // if that tabpage not use
                }

                if (p.controlType == "CheckBox")
                {
                    Label lab = new Label();
                    CheckBox chb = new CheckBox();
                    lab.Text = p.label;
                    lab.Left = 5;
                    chb.Left = 150;
                    chb.Name = p.getName();
                    // Each row moves down by the control height plus 2; a control 24 pixels high
                    // turns a lastTop of 10 into 36.
                    lastTop = lastTop + chb.Height + 2;
                    chb.Top = lastTop;
                    lab.Top = lastTop;
                    // The container grows only when the row passes its current height, and then to
                    // lastTop plus a 50 pixel margin.
                    tmpcont.Height = lastTop > tmpcont.Height ? lastTop + 50 : tmpcont.Height;
                    tmpcont.Controls.Add(lab);
                    tmpcont.Controls.Add(chb);
                }
                else if (p.controlType == "ComboBox")
                {
                    Label lab = new Label();
                    ComboBox cmb= new ComboBox();
                    lab.Text = p.label;
                    lab.Left = 5;
                    cmb.Left = 150;
                    cmb.Name = p.getName();
                    lastTop = lastTop + cmb.Height + 2;
                    cmb.Top = lastTop;
                    lab.Top = lastTop;
                    // The live-value indicator goes right of the combo box, at its top.
                    addDataIndicator(p, cmb.Top, cmb.Left + cmb.Width, tmpcont);
                    tmpcont.Height = lastTop > tmpcont.Height ? lastTop + 50 : tmpcont.Height;
                    // desc holds the item texts separated by '|', and an item's position is the
                    // index SetComboBox selects from the parameter value; "Off|On" puts Off at 0
                    // and On at 1.
                    string[] constants = p.desc.Split('|');
                    for (int i=0;i<constants.Count();i++)
                    {
                        cmb.Items.Add(constants[i]);
                    }
                    tmpcont.Controls.Add(lab);
                    tmpcont.Controls.Add(cmb);
                }
                else if (p.controlType == "TextBox")
                {
                    TextBox txt = new TextBox();
                    txt.Name = p.getName();
                    // Array parameters get a 200 pixel box, all others 50.
                    txt.Width = p.valType == eeType.arr ? 200 : 50;
                    txt.Visible = true;
                    // Index 0 or 1 starts a new row with label and indicator at x 150; a higher
                    // index continues the row, so a second 50-wide box after one at 150 lands at
                    // 150 + 50 + 2 = 202.
                    if (p.index < 2)
                    {
                        lastLeft = 150;
                        lastTop = lastTop + txt.Height + 2;
                        txt.Top = lastTop;
                        tmpcont.Height = lastTop > tmpcont.Height ? lastTop + 50 : tmpcont.Height;
                        Label lab = new Label();
                        lab.Text = p.label;
                        lab.AutoSize = true;
                        lab.Left = 5;
                        lab.Top = lastTop;
                        tmpcont.Controls.Add(lab);
                        addDataIndicator(p, txt.Top, lastLeft + txt.Width, tmpcont);
                    }
                    else
                    {
                        lastLeft = lastLeft + txt.Width + 2;
                        txt.Top = lastTop;
                        // Only the width grows here, because continuation boxes stay on the
                        // current row.
                        tmpcont.Width = lastLeft > tmpcont.Width ? lastLeft + 50 : tmpcont.Width;
                    }
                    txt.MouseEnter += TextBox_MouseEnter;
                    // The description becomes the tooltip text; "--" or an empty string suppresses
                    // the tip.
                    txt.Tag = p.desc;
                    txt.Left = lastLeft;
                    // Virtual items show their stored value read-only, and the read and write
                    // buttons skip them.
                    if (p.virtualItem)
                    {
                        txt.Text = p.value.ToString();
                        txt.Enabled = false;
                        txt.TextAlign = HorizontalAlignment.Center;
                    }
                    txt.KeyDown += TextBox_KeyDown;
                    txt.KeyUp += TextBox_KeyUp;
                    tmpcont.Controls.Add(txt);
                    // Keeps the box above any label it overlaps.
                    txt.BringToFront();
                }
                // The tab control takes the size of the largest page seen so far, and panel1 stays
                // 20 pixels larger than it.
                if (tab != null)
                {
                    tab.Width = Math.Max(tab.Width, tmpcont.Width);
                    tab.Height = Math.Max(tab.Height, tmpcont.Height + 50);
                    panel1.Width = tab.Width + 20;
                    panel1.Height = tab.Height + 20;
                }

            }

            panel1.Height = panel1.Height + 50;
            // Read All and Write All move to just right of panel1, whose final width is now known.
            btnReadAll.Left = panel1.Left + panel1.Width + 10;
            btnWriteAll.Left = panel1.Left + panel1.Width + 10;
            // With tabs, the per-page Read and Write buttons take the top positions, and the
            // all-group buttons move below them. Their Click handlers are attached only here.
            if (tab != null)
            {
                btnRead.Top = btnReadAll.Top;
                btnWrite.Top = btnRead.Top + btnRead.Height + 20;
                btnRead.Left = btnReadAll.Left;
                btnWrite.Left = btnRead.Left;
                btnReadAll.Top = btnWrite.Top + btnWrite.Height + 50;
                btnWriteAll.Top = btnReadAll.Top + btnReadAll.Height + 20;
                btnWrite.Visible = true;
                btnRead.Visible = true;
                btnRead.Click += btnRead_Click;
                btnWrite.Click += btnWrite_Click;
            }

            this.Width = btnWriteAll.Left + btnWriteAll.Width + 40;
            // The history reset button is shown only for the MEASUREMENTS group.
            if(_group == "MEASUREMENTS")
            {
                btnReset.Visible = true;
            }
            // The position follows btnRead even when btnRead stays hidden at its designer
            // location.
            btnReset.Left = btnRead.Left;
            btnReset.Top = btnWriteAll.Top + btnWriteAll.Height + 40;
            // The timer starts only after every row exists, so listData is complete before the
            // first tick.
            timerDataCheck.Enabled = true;
        }

        private void TextBox_MouseEnter(object sender, EventArgs e)
        {
            TextBox t = sender as TextBox;
            if(t.Tag as string != "--" && t.Tag as string != "")
            {
                string mess = "TIP: " + t.Tag?.ToString();
                Point pos = t.Location;
                // t.Location is relative to the box's own container while the tip is placed
                // relative to the form, so a fixed offset moves it down by 32 with tabs and by 12
                // without.
                int o = TabExists ? 32 : 12;
                tip.Show(mess, this, pos.X,pos.Y+o, 2000);
            }
        }

        /// <summary>
        /// Adds a description label and a bold value label to the right of a control when the
        /// parameter has a data relation, and registers the relation in listData. The value label
        /// is named ItemName + "_Data" + BitIndex, the name the timer uses to find it.
        /// </summary>
        void addDataIndicator(clsPar p, int top, int left, Control cont)
        {
            if (p.dataRelation != null)
            {
                Label labData = new Label();
                Label labValue = new Label();
                
                // When the same item and bit were registered before, the new value label is bound
                // to the first label's Text, so both show the same value.
                if (listData != null && listData.Where(x=>x.ItemName == p.dataRelation.ItemName && x.BitIndex == p.dataRelation.BitIndex).FirstOrDefault() != null)
                {
                    labValue.DataBindings.Add("Text", (Label)panel1.Controls.Find(p.dataRelation.ItemName+"_Data"+p.dataRelation.BitIndex.ToString(), true).FirstOrDefault(), "Text",false,DataSourceUpdateMode.OnPropertyChanged);
                }
                labData.Name = p.label + "_DataLabel"; // unique label name
                labData.Left = left + 5;
                labData.Top = top;
                labData.Text = p.dataRelation.Desc; // text from labels description
                labValue.Name = p.dataRelation.ItemName+"_Data"+p.dataRelation.BitIndex.ToString(); // new label with items data value, found by its Name in timerDataCheck_Tick
                labValue.Left = left + 5 + labData.Width + 5;
                labValue.Top = top;
                labValue.Text = "Live:" + p.dataRelation.ItemName;
                labValue.Font = new Font(labValue.Font, FontStyle.Bold);
                labValue.TextAlign = ContentAlignment.MiddleCenter;
                cont.Controls.Add(labData);
                cont.Controls.Add(labValue);
                // Widens the container when the value label passes its edge, adding a 50 pixel
                // margin.
                cont.Width = labValue.Left + labValue.Width > cont.Width ? labValue.Left + labValue.Width + 50 : cont.Width;
                if(listData is null)
                {
                    listData = new List<clsDataRel>();
                }
                listData.Add(p.dataRelation);
            }
        }


        /// <summary>
        /// Runs the Read All logic without a click and always returns 1.
        /// </summary>
        public int readAllParams()
        {
            btnReadAll_Click(null, null);
            return 1;
        }

        public void SampleEventHandler(object sender, ParamEventArgs e)
        {
            string ctrlName = e.eePar.getName();
            // Searches the whole form, tab pages included, for a control named after the
            // parameter. When one is found it replaces e.eeData.obj; otherwise a control already
            // set there is kept.
            Control obj = this.Controls.Find(ctrlName, true).FirstOrDefault();
            if (obj != null && e.eeData != null)
            {
                e.eeData.obj = obj;
            }
            if(e.eeData == null ||  e.eeData.obj == null)
            {
                return;
            }
            // Only parameters of this form's group are written into controls.
            if (e.eePar.group == _group)
            {

                if (e.eeData.obj is TextBox)
                {
                    if (e.eePar.valType == eeType.arr)
                    {
                        SetText(e.eePar.svalue, e.eeData.obj);
                    }
                    else
                    {
                        // Scaled and formatted with invariant culture, so the separator is always
                        // '.'; a value of 125 with scale 0.1 shows 12.5.
                        SetText((e.eePar.value * e.eePar.scale).ToString(System.Globalization.CultureInfo.InvariantCulture), e.eeData.obj);
                    }                    
                }
                else if(e.eeData.obj is CheckBox)
                {
                    // Convert.ToInt16 rounds the value; the box is checked only when the result is
                    // exactly 1.
                    SetCheckBox(Convert.ToInt16(e.eePar.value), e.eeData.obj);
                }
                else if (e.eeData.obj is ComboBox)
                {
                    SetComboBox(e.eePar, e.eeData.obj);
                }
            }
        }

        /// <summary>
        /// Lets SetText re-enter itself on the UI thread through Invoke.
        /// </summary>
        private delegate void SetTextCallback(string text, object o);

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has applied the text. The white
        /// background replaces the yellow that the read buttons set while a value is pending.
        /// </summary>
        private void SetText(string text, object o)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text, o });
            }
            else
            {
                if (o is TextBox)
                {
                    ((TextBox)o).Text = text;
                    ((TextBox)o).BackColor = Color.White;
                }
            }
        }

        private delegate void SetCheckBoxCallback(int value, object o);

        /// <summary>
        /// Same marshalling as SetText; any value other than 1 unchecks the box.
        /// </summary>
        private void SetCheckBox(int value, object o)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                SetCheckBoxCallback d = new SetCheckBoxCallback(SetCheckBox);
                this.Invoke(d, new object[] { value, o });
            }
            else
            {
                if (o is CheckBox)
                {
                    ((CheckBox)o).Checked = value == 1;
                }
            }
        }

        private delegate void SetComboBoxCallback(clsPar par, object o);

        /// <summary>
        /// Selects the item whose position equals the parameter value. A value outside the item
        /// range, or one too large for Int16, throws, and the exception is dropped, so the previous
        /// selection and colour stay.
        /// </summary>
        private void SetComboBox(clsPar par, object o)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                SetComboBoxCallback d = new SetComboBoxCallback(SetComboBox);
                this.Invoke(d, new object[] { par, o });
            }
            else
            {
                if (o is ComboBox)
                {
                    try
                    {
                        ((ComboBox)o).SelectedIndex = Convert.ToInt16(par.value);
                        ((ComboBox)o).BackColor = Color.White;
                    }
                    catch (Exception)
                    {

                    }
                    
                }
            }
        }

        /// <summary>
        /// Reads only the parameters on the selected page, matching p.tab against the page text.
        /// The 5 ms pause and DoEvents let queued UI work, such as Invoke calls from SetText, run
        /// between requests.
        /// </summary>
        void btnRead_Click(object sender, EventArgs e)
        {
            List<clsPar> parList = clsELNEBEX4par.parCollection.Where(x => x.group == _group && x.tab == tab.SelectedTab.Text).ToList();
            foreach (clsPar par in parList)
            {
                if (par.virtualItem == false)
                {
                    if(panel1.Controls.Find(par.getName(),true).FirstOrDefault() is TextBox)
                        ((TextBox)panel1.Controls.Find(par.getName(), true).FirstOrDefault()).BackColor = Color.Yellow;
                    if (panel1.Controls.Find(par.getName(), true).FirstOrDefault() is ComboBox)
                        ((ComboBox)panel1.Controls.Find(par.getName(), true).FirstOrDefault()).BackColor = Color.Yellow;
                    _com.ReadEE_data((int)par.offset, panel1.Controls.Find(par.getName(), true).FirstOrDefault(), par.valType, false,(int)par.len);
                    Thread.Sleep(5);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Reads every non-virtual parameter of the group; unlike btnRead_Click, only text boxes
        /// are marked yellow.
        /// </summary>
        private void btnReadAll_Click(object sender, EventArgs e)
        {
            List<clsPar> parList = clsELNEBEX4par.parCollection.Where(x => x.group == _group).ToList();
            foreach (clsPar par in parList)
            {
                if (par.virtualItem == false)
                {
                    if (panel1.Controls.Find(par.getName(), true).FirstOrDefault() is TextBox)
                        ((TextBox)panel1.Controls.Find(par.getName(), true).FirstOrDefault()).BackColor = Color.Yellow;
                    _com.ReadEE_data((int)par.offset, panel1.Controls.Find(par.getName(), true).FirstOrDefault(), par.valType, false, (int)par.len);
                    Thread.Sleep(5);
                    Application.DoEvents();
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Filters keys for numeric text boxes, while array parameters with a label accept any key.
        /// Digits, one decimal separator, editing, arrow and sign keys pass.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The parameter is looked up by comparing its generated name with the sender's control
            // name.
            clsPar par = clsELNEBEX4par.parCollection.Where(x => x.group == _group && x.getName() == ((TextBox)sender).Name).FirstOrDefault();
            if (par!= null && par.label!= "" && par.valType == eeType.arr)
            {
                return;
            }
            // Keys not matched by a branch below are suppressed. A separator key is suppressed
            // once the text already holds '.' or ','.
            if ((e.KeyValue >= (int)Keys.D0 && e.KeyValue <= (int)Keys.D9) || (e.KeyValue >= (int)Keys.NumPad0 && e.KeyValue <= (int)Keys.NumPad9))
            {
                e.SuppressKeyPress = false;
            }
            else if (e.KeyValue == (int)Keys.OemPeriod || e.KeyValue == (int)Keys.Oemcomma || e.KeyValue == (int)Keys.Decimal) //, .
            {
                if (((TextBox)sender).Text.IndexOfAny(new[] { '.', ',' }) >= 0)
                {
                    e.SuppressKeyPress = true;
                }
            }
            else if (e.KeyValue == (int)Keys.Back || e.KeyValue == (int)Keys.Delete || e.KeyValue == (int)Keys.Enter)
            {

            }
            else if (e.KeyValue >= (int)Keys.Left && e.KeyValue <= (int)Keys.Down)
            {

            }
            else if(e.KeyValue == (int)Keys.OemMinus || e.KeyValue == (int)Keys.Oemplus || e.KeyValue == (int)Keys.Subtract || e.KeyValue == (int)Keys.Add) // +-
            {

            }
            else
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Writes each non-virtual parameter on the selected page from its control, 10 ms apart.
        /// After a pause of about 200 ms with DoEvents on both sides, it sends packet 117 with a
        /// 5-byte buffer whose first byte is 0xFF and a length argument of 2.
        /// </summary>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            List<clsPar> parList = clsELNEBEX4par.parCollection.Where(x => x.group == _group && x.tab == tab.SelectedTab.Text).ToList();
            foreach (clsPar par in parList)
            {
                if (par.virtualItem == false)
                {
                    _com.WriteEE_data(par, panel1.Controls.Find(par.getName(), true).FirstOrDefault(), false);
                    Thread.Sleep(10);
                }
            }

            Application.DoEvents();
            Thread.Sleep(200);
            Application.DoEvents();
            byte[] b = new byte[5];
            b[0] = 0xFF;
            _com.sendElnebex4ComPacket(117, b, 2); //EEPROM WRITE STRUCT in MCU
        }

        /// <summary>
        /// Same sequence as btnWrite_Click for the whole group, ending with the same packet 117.
        /// </summary>
        private void btnWriteAll_Click(object sender, EventArgs e)
        {
            List<clsPar> parList = clsELNEBEX4par.parCollection.Where(x => x.group == _group).ToList();
            foreach (clsPar par in parList)
            {
                if (par.virtualItem == false)
                {
                    _com.WriteEE_data(par, panel1.Controls.Find(par.getName(), true).FirstOrDefault(), false);
                    Thread.Sleep(10);
                }
            }
            Application.DoEvents();
            Thread.Sleep(200);
            Application.DoEvents();
            byte[] b = new byte[5];
            b[0] = 0xFF;
            _com.sendElnebex4ComPacket(117, b, 2); //EEPROM WRITE STRUCT in MCU
        }

        private void frmParameters_Load(object sender, EventArgs e)
        {

        }

        private void frmParameters_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the window, so its fields and its MyParamEvent subscription
            // live on. Any other close, such as the owner's, lets the form close.
            if(e.CloseReason == CloseReason.UserClosing)
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs every 300 ms on the UI thread and fills each registered value label from the data
        /// item of the same name.
        /// </summary>
        private void timerDataCheck_Tick(object sender, EventArgs e)
        {
            if(listData == null)
            {
                return;
            }

            foreach(clsDataRel dataRel in listData)
            {
                Control cont = panel1.Controls.Find(dataRel.ItemName + "_Data" + dataRel.BitIndex.ToString(), true).FirstOrDefault();
                clsData data = clsELNEBEX4data.datas.Where(x => x.name == dataRel.ItemName).FirstOrDefault();
                if (cont != null && data != null)
                {
                    //do update checking value with specific bit
                    if(dataRel.BitIndex > 0)
                    {
                        cont.Text = ((Convert.ToUInt16(data.value) & ((UInt16)(1 << ((int)dataRel.BitIndex - 1)))) > 0) ? "TRUE" : "FALSE";
                        cont.BackColor = cont.Text == "TRUE" ? Color.LightGreen : Color.LightGray;
                    }
                    else
                    {
                        cont.Text = data.getValue();
                    }
                }
                
            }
            
            
        }

        private void frmParameters_Activated(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Reports visibility and the selected page index to _com only while a page whose text
        /// contains PID is selected.
        /// </summary>
        private void frmParameters_VisibleChanged(object sender, EventArgs e)
        {
            if (tab != null && tab.SelectedTab.Text.Contains("PID"))
            {
                _com.PIDrequests(Visible, (byte)tab.SelectedIndex);
            }
        }

        /// <summary>
        /// Every page change passes the current visibility and the page index, narrowed to a byte,
        /// whatever the page name.
        /// </summary>
        private void tab_SelectedIndexChanged(object sender, EventArgs e)
        {
            _com.PIDrequests(this.Visible,(byte)tab.SelectedIndex);
        }

        /// <summary>
        /// Zeroes the History Max parameter of the selected page in its control and writes it.
        /// Unlike the write buttons, no packet 117 follows.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            clsPar par = clsELNEBEX4par.parCollection.Where(x => x.group == _group && x.tab == tab.SelectedTab.Text && x.label == "History Max").FirstOrDefault();
            if (par != null)
            {
                panel1.Controls.Find(par.getName(), true).FirstOrDefault().Text = "0";
                _com.WriteEE_data(par, panel1.Controls.Find(par.getName(), true).FirstOrDefault(), false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the timer, so disposing it also stops the ticks.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the initial sizes and positions, which the constructor then moves to fit the
        /// generated rows. Only Read All, Write All and Reset get click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnReadAll = new Button();
            this.btnWriteAll = new Button();
            this.panel1 = new Panel();
            this.timerDataCheck = new System.Windows.Forms.Timer(this.components);
            this.btnRead = new Button();
            this.btnWrite = new Button();
            this.btnReset = new Button();
            base.SuspendLayout();
            this.btnReadAll.Location = new Point(410, 34);
            this.btnReadAll.Name = "btnReadAll";
            this.btnReadAll.Size = new Size(75, 71);
            this.btnReadAll.TabIndex = 2;
            this.btnReadAll.Text = "Read All";
            this.btnReadAll.UseVisualStyleBackColor = true;
            this.btnReadAll.Click += new EventHandler(this.btnReadAll_Click);
            this.btnWriteAll.Location = new Point(410, 144);
            this.btnWriteAll.Name = "btnWriteAll";
            this.btnWriteAll.Size = new Size(75, 71);
            this.btnWriteAll.TabIndex = 3;
            this.btnWriteAll.Text = "Write All";
            this.btnWriteAll.UseVisualStyleBackColor = true;
            this.btnWriteAll.Click += new EventHandler(this.btnWriteAll_Click);
            this.panel1.Location = new Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(328, 322);
            this.panel1.TabIndex = 11;
            this.timerDataCheck.Interval = 300;
            this.timerDataCheck.Tick += new EventHandler(this.timerDataCheck_Tick);
            this.btnRead.Location = new Point(410, 242);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new Size(75, 35);
            this.btnRead.TabIndex = 12;
            this.btnRead.Text = "Read";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Visible = false;
            this.btnWrite.Location = new Point(410, 298);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new Size(75, 36);
            this.btnWrite.TabIndex = 13;
            this.btnWrite.Text = "Write";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Visible = false;
            this.btnReset.Location = new Point(410, 372);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(75, 22);
            this.btnReset.TabIndex = 14;
            this.btnReset.Text = "Reset hist.";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Visible = false;
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            base.ClientSize = new Size(562, 429);
            base.Controls.Add(this.btnReset);
            base.Controls.Add(this.btnWrite);
            base.Controls.Add(this.btnRead);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.btnWriteAll);
            base.Controls.Add(this.btnReadAll);
            base.Name = "frmParameters";
            this.Text = "IgnSettings";
            base.Activated += new EventHandler(this.frmParameters_Activated);
            base.FormClosing += new FormClosingEventHandler(this.frmParameters_FormClosing);
            base.Load += new EventHandler(this.frmParameters_Load);
            base.VisibleChanged += new EventHandler(this.frmParameters_VisibleChanged);
            base.ResumeLayout(false);
        }
    }
}
