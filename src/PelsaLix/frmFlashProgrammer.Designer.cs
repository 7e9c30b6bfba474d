namespace PelsaLix
{
    partial class frmFlashProgrammer
    {
        private System.ComponentModel.IContainer components;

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
            this.btnProg = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblState = new System.Windows.Forms.Label();
            this.lblStatusConnected = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.comboPorts = new System.Windows.Forms.ComboBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnAutoFlash = new System.Windows.Forms.Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.timerSend_i = new System.Windows.Forms.Timer(this.components);
            this.timerReset = new System.Windows.Forms.Timer(this.components);
            this.timerSendFile = new System.Windows.Forms.Timer(this.components);
            this.timerDotNotReceived = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.txtBuffer = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnProg
            // 
            this.btnProg.Enabled = false;
            this.btnProg.Location = new System.Drawing.Point(229, 19);
            this.btnProg.Name = "btnProg";
            this.btnProg.Size = new System.Drawing.Size(133, 42);
            this.btnProg.TabIndex = 0;
            this.btnProg.Text = "Program";
            this.btnProg.UseVisualStyleBackColor = true;
            this.btnProg.Click += new System.EventHandler(this.btnProg_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblState);
            this.groupBox1.Controls.Add(this.lblStatusConnected);
            this.groupBox1.Controls.Add(this.btnConnect);
            this.groupBox1.Controls.Add(this.comboPorts);
            this.groupBox1.Controls.Add(this.lblFile);
            this.groupBox1.Controls.Add(this.btnFile);
            this.groupBox1.Controls.Add(this.btnAutoFlash);
            this.groupBox1.Controls.Add(this.btnProg);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(742, 117);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(582, 27);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(42, 13);
            this.lblState.TabIndex = 6;
            this.lblState.Text = "lblState";
            // 
            // lblStatusConnected
            // 
            this.lblStatusConnected.AutoSize = true;
            this.lblStatusConnected.Location = new System.Drawing.Point(149, 22);
            this.lblStatusConnected.Name = "lblStatusConnected";
            this.lblStatusConnected.Size = new System.Drawing.Size(35, 13);
            this.lblStatusConnected.TabIndex = 2;
            this.lblStatusConnected.Text = "label1";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(6, 41);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(137, 22);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // comboPorts
            // 
            this.comboPorts.FormattingEnabled = true;
            this.comboPorts.Location = new System.Drawing.Point(6, 19);
            this.comboPorts.Name = "comboPorts";
            this.comboPorts.Size = new System.Drawing.Size(137, 21);
            this.comboPorts.TabIndex = 5;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFile.Location = new System.Drawing.Point(145, 72);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(201, 20);
            this.lblFile.TabIndex = 3;
            this.lblFile.Text = "Select Firmware SREC File";
            // 
            // btnFile
            // 
            this.btnFile.Location = new System.Drawing.Point(6, 69);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(133, 28);
            this.btnFile.TabIndex = 2;
            this.btnFile.Text = "Select FILE";
            this.btnFile.UseVisualStyleBackColor = true;
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnAutoFlash
            // 
            this.btnAutoFlash.Enabled = false;
            this.btnAutoFlash.Location = new System.Drawing.Point(381, 19);
            this.btnAutoFlash.Name = "btnAutoFlash";
            this.btnAutoFlash.Size = new System.Drawing.Size(133, 42);
            this.btnAutoFlash.TabIndex = 1;
            this.btnAutoFlash.Text = "Reboot and FLASH";
            this.btnAutoFlash.UseVisualStyleBackColor = true;
            this.btnAutoFlash.Click += new System.EventHandler(this.btnAutoFlash_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 57600;
            // 
            // timerSend_i
            // 
            this.timerSend_i.Interval = 20;
            this.timerSend_i.Tick += new System.EventHandler(this.timerSend_i_Tick);
            // 
            // timerReset
            // 
            this.timerReset.Interval = 1000;
            this.timerReset.Tick += new System.EventHandler(this.timerReset_Tick);
            // 
            // timerSendFile
            // 
            this.timerSendFile.Interval = 1000;
            this.timerSendFile.Tick += new System.EventHandler(this.timerSendFile_Tick);
            // 
            // timerDotNotReceived
            // 
            this.timerDotNotReceived.Interval = 3000;
            this.timerDotNotReceived.Tick += new System.EventHandler(this.timerDotNotReceived_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 50;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // txtBuffer
            // 
            this.txtBuffer.Location = new System.Drawing.Point(18, 152);
            this.txtBuffer.Multiline = true;
            this.txtBuffer.Name = "txtBuffer";
            this.txtBuffer.Size = new System.Drawing.Size(340, 347);
            this.txtBuffer.TabIndex = 4;
            // 
            // frmFlashProgrammer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(800, 585);
            this.Controls.Add(this.txtBuffer);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmFlashProgrammer";
            this.Text = "TorleRa4 ECU Firmware updater";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFlashProgrammer_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnProg;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Button btnFile;
        private System.Windows.Forms.Button btnAutoFlash;
        private System.Windows.Forms.ComboBox comboPorts;
        private System.Windows.Forms.Button btnConnect;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Label lblStatusConnected;
        private System.Windows.Forms.Timer timerSend_i;
        private System.Windows.Forms.Timer timerReset;
        private System.Windows.Forms.Timer timerSendFile;
        private System.Windows.Forms.Timer timerDotNotReceived;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.TextBox txtBuffer;
    }
}
