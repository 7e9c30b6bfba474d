namespace PelsaLix
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMaps = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRealtime = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReadAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLogging = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFlash = new System.Windows.Forms.ToolStripMenuItem();
            this.comboPorts = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblRate = new System.Windows.Forms.Label();
            this.timerComm = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuSettings,
            this.menuMaps,
            this.menuRealtime,
            this.menuReadAll,
            this.menuLogging,
            this.menuFlash});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(640, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpen,
            this.menuSave,
            this.menuImport});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "File";
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.Text = "Open...";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuSave
            // 
            this.menuSave.Name = "menuSave";
            this.menuSave.Text = "Save...";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuImport
            // 
            this.menuImport.Name = "menuImport";
            this.menuImport.Text = "Import...";
            this.menuImport.Click += new System.EventHandler(this.menuImport_Click);
            // 
            // menuSettings
            // 
            this.menuSettings.Name = "menuSettings";
            this.menuSettings.Text = "Parametrit";
            // 
            // menuMaps
            // 
            this.menuMaps.Name = "menuMaps";
            this.menuMaps.Text = "Kartat";
            // 
            // menuRealtime
            // 
            this.menuRealtime.Name = "menuRealtime";
            this.menuRealtime.Text = "Realtime";
            this.menuRealtime.Click += new System.EventHandler(this.menuRealtime_Click);
            // 
            // menuReadAll
            // 
            this.menuReadAll.Name = "menuReadAll";
            this.menuReadAll.Text = "Read all";
            this.menuReadAll.Click += new System.EventHandler(this.menuReadAll_Click);
            // 
            // menuLogging
            // 
            this.menuLogging.CheckOnClick = true;
            this.menuLogging.Name = "menuLogging";
            this.menuLogging.Text = "Data log";
            this.menuLogging.Click += new System.EventHandler(this.menuLogging_Click);
            // 
            // menuFlash
            // 
            this.menuFlash.Name = "menuFlash";
            this.menuFlash.Text = "Flash";
            this.menuFlash.Click += new System.EventHandler(this.menuFlash_Click);
            // 
            // comboPorts
            // 
            this.comboPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPorts.Location = new System.Drawing.Point(12, 36);
            this.comboPorts.Name = "comboPorts";
            this.comboPorts.Size = new System.Drawing.Size(160, 21);
            this.comboPorts.TabIndex = 1;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(184, 35);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(90, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblRate
            // 
            this.lblRate.AutoSize = true;
            this.lblRate.Location = new System.Drawing.Point(290, 40);
            this.lblRate.Name = "lblRate";
            this.lblRate.TabIndex = 3;
            this.lblRate.Text = "Rx: 0 /s";
            // 
            // timerComm
            // 
            this.timerComm.Interval = 20;
            this.timerComm.Tick += new System.EventHandler(this.timerComm_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "All files (*.*)|*.*";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 72);
            this.Controls.Add(this.lblRate);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.comboPorts);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "PelsaLix";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuSave;
        private System.Windows.Forms.ToolStripMenuItem menuImport;
        private System.Windows.Forms.ToolStripMenuItem menuSettings;
        private System.Windows.Forms.ToolStripMenuItem menuMaps;
        private System.Windows.Forms.ToolStripMenuItem menuRealtime;
        private System.Windows.Forms.ToolStripMenuItem menuReadAll;
        private System.Windows.Forms.ToolStripMenuItem menuLogging;
        private System.Windows.Forms.ToolStripMenuItem menuFlash;
        private System.Windows.Forms.ComboBox comboPorts;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblRate;
        private System.Windows.Forms.Timer timerComm;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
