namespace PelsaLix
{
    partial class frmMaps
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
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolstripInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.chkRealtime = new System.Windows.Forms.CheckBox();
            this.timerOnlineChange = new System.Windows.Forms.Timer(this.components);
            this.comboTuneMultiplier = new System.Windows.Forms.ComboBox();
            this.lblTuneCombo = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grid1 = new SourceGrid.Grid();
            this.pbL = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.gridAFR = new SourceGrid.Grid();
            this.pbL2 = new System.Windows.Forms.PictureBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.chkLine = new System.Windows.Forms.CheckBox();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grid1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbL)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.gridAFR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbL2)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolstripInfo,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 512);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1129, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolstripInfo
            // 
            this.toolstripInfo.Name = "toolstripInfo";
            this.toolstripInfo.Size = new System.Drawing.Size(55, 17);
            this.toolstripInfo.Text = "frmMaps";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(500, 16);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(281, 447);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(96, 43);
            this.btnRead.TabIndex = 17;
            this.btnRead.Text = "Hae ECUlta";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(564, 447);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(96, 43);
            this.btnWrite.TabIndex = 18;
            this.btnWrite.Text = "Lähetä ECUun";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // chkRealtime
            // 
            this.chkRealtime.Checked = true;
            this.chkRealtime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRealtime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRealtime.Location = new System.Drawing.Point(12, 446);
            this.chkRealtime.Name = "chkRealtime";
            this.chkRealtime.Size = new System.Drawing.Size(178, 30);
            this.chkRealtime.TabIndex = 19;
            this.chkRealtime.Text = "Realtime changes";
            this.chkRealtime.UseVisualStyleBackColor = true;
            // 
            // timerOnlineChange
            // 
            this.timerOnlineChange.Tick += new System.EventHandler(this.timerOnlineChange_Tick);
            // 
            // comboTuneMultiplier
            // 
            this.comboTuneMultiplier.FormattingEnabled = true;
            this.comboTuneMultiplier.Location = new System.Drawing.Point(12, 474);
            this.comboTuneMultiplier.Name = "comboTuneMultiplier";
            this.comboTuneMultiplier.Size = new System.Drawing.Size(116, 21);
            this.comboTuneMultiplier.TabIndex = 20;
            // 
            // lblTuneCombo
            // 
            this.lblTuneCombo.AutoSize = true;
            this.lblTuneCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTuneCombo.Location = new System.Drawing.Point(134, 477);
            this.lblTuneCombo.Name = "lblTuneCombo";
            this.lblTuneCombo.Size = new System.Drawing.Size(99, 16);
            this.lblTuneCombo.TabIndex = 21;
            this.lblTuneCombo.Text = "Tune resolution";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1118, 429);
            this.tabControl1.TabIndex = 22;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grid1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1110, 403);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "MAP Values";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // grid1
            // 
            this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grid1.Controls.Add(this.pbL);
            this.grid1.EnableSort = true;
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new System.Drawing.Size(1104, 403);
            this.grid1.TabIndex = 1;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // pbL
            // 
            this.pbL.BackColor = System.Drawing.Color.RoyalBlue;
            this.pbL.Location = new System.Drawing.Point(6, 3);
            this.pbL.Name = "pbL";
            this.pbL.Size = new System.Drawing.Size(12, 12);
            this.pbL.TabIndex = 4;
            this.pbL.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.gridAFR);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1110, 403);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "AFR values";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // gridAFR
            // 
            this.gridAFR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridAFR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridAFR.Controls.Add(this.pbL2);
            this.gridAFR.EnableSort = true;
            this.gridAFR.Location = new System.Drawing.Point(0, 0);
            this.gridAFR.Name = "gridAFR";
            this.gridAFR.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridAFR.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.gridAFR.Size = new System.Drawing.Size(1104, 403);
            this.gridAFR.TabIndex = 2;
            this.gridAFR.TabStop = true;
            this.gridAFR.ToolTipText = "";
            // 
            // pbL2
            // 
            this.pbL2.BackColor = System.Drawing.Color.MidnightBlue;
            this.pbL2.Location = new System.Drawing.Point(6, 3);
            this.pbL2.Name = "pbL2";
            this.pbL2.Size = new System.Drawing.Size(12, 12);
            this.pbL2.TabIndex = 4;
            this.pbL2.TabStop = false;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(810, 455);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(103, 34);
            this.btnClear.TabIndex = 23;
            this.btnClear.Text = "Clear colors";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // chkLine
            // 
            this.chkLine.AutoSize = true;
            this.chkLine.Location = new System.Drawing.Point(173, 455);
            this.chkLine.Name = "chkLine";
            this.chkLine.Size = new System.Drawing.Size(70, 17);
            this.chkLine.TabIndex = 24;
            this.chkLine.Text = "Draw line";
            this.chkLine.UseVisualStyleBackColor = true;
            this.chkLine.CheckedChanged += new System.EventHandler(this.chkLine_CheckedChanged);
            // 
            // frmMaps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(1129, 534);
            this.Controls.Add(this.chkLine);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTuneCombo);
            this.Controls.Add(this.comboTuneMultiplier);
            this.Controls.Add(this.chkRealtime);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmMaps";
            this.Text = "frmMaps";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMaps_FormClosing);
            this.Load += new System.EventHandler(this.frmMaps_Load);
            this.Resize += new System.EventHandler(this.frmMaps_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grid1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbL)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.gridAFR.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbL2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolstripInfo;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.CheckBox chkRealtime;
        private System.Windows.Forms.Timer timerOnlineChange;
        private System.Windows.Forms.ComboBox comboTuneMultiplier;
        private System.Windows.Forms.Label lblTuneCombo;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private SourceGrid.Grid grid1;
        private System.Windows.Forms.PictureBox pbL;
        private System.Windows.Forms.TabPage tabPage2;
        private SourceGrid.Grid gridAFR;
        private System.Windows.Forms.PictureBox pbL2;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.CheckBox chkLine;
    }
}
