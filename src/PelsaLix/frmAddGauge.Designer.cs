namespace PelsaLix
{
    partial class frmAddGauge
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
            this.lblType = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.lblItem = new System.Windows.Forms.Label();
            this.cmbItem = new System.Windows.Forms.ComboBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.lblT1Start = new System.Windows.Forms.Label();
            this.txtT1Start = new System.Windows.Forms.TextBox();
            this.lblT1Stop = new System.Windows.Forms.Label();
            this.txtT1Stop = new System.Windows.Forms.TextBox();
            this.lblT2Start = new System.Windows.Forms.Label();
            this.txtT2Start = new System.Windows.Forms.TextBox();
            this.lblT2Stop = new System.Windows.Forms.Label();
            this.txtT2Stop = new System.Windows.Forms.TextBox();
            this.lblDigitalScale = new System.Windows.Forms.Label();
            this.txtDigitalScale = new System.Windows.Forms.TextBox();
            this.lblValueScale = new System.Windows.Forms.Label();
            this.txtValueScale = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(12, 15);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(90, 21);
            this.lblType.Text = "Tyyppi";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.Location = new System.Drawing.Point(108, 12);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(150, 21);
            this.cmbType.TabIndex = 0;
            // 
            // lblItem
            // 
            this.lblItem.Location = new System.Drawing.Point(12, 42);
            this.lblItem.Name = "lblItem";
            this.lblItem.Size = new System.Drawing.Size(90, 21);
            this.lblItem.Text = "Data";
            // 
            // cmbItem
            // 
            this.cmbItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbItem.Location = new System.Drawing.Point(108, 39);
            this.cmbItem.Name = "cmbItem";
            this.cmbItem.Size = new System.Drawing.Size(150, 21);
            this.cmbItem.TabIndex = 1;
            // 
            // lblMax
            // 
            this.lblMax.Location = new System.Drawing.Point(12, 69);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(90, 21);
            this.lblMax.Text = "Max";
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(108, 66);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(150, 21);
            this.txtMax.TabIndex = 2;
            // 
            // lblMin
            // 
            this.lblMin.Location = new System.Drawing.Point(12, 96);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(90, 21);
            this.lblMin.Text = "Min";
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(108, 93);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(150, 21);
            this.txtMin.TabIndex = 3;
            // 
            // lblT1Start
            // 
            this.lblT1Start.Location = new System.Drawing.Point(12, 123);
            this.lblT1Start.Name = "lblT1Start";
            this.lblT1Start.Size = new System.Drawing.Size(90, 21);
            this.lblT1Start.Text = "Raja 1 alku";
            // 
            // txtT1Start
            // 
            this.txtT1Start.Location = new System.Drawing.Point(108, 120);
            this.txtT1Start.Name = "txtT1Start";
            this.txtT1Start.Size = new System.Drawing.Size(150, 21);
            this.txtT1Start.TabIndex = 4;
            // 
            // lblT1Stop
            // 
            this.lblT1Stop.Location = new System.Drawing.Point(12, 150);
            this.lblT1Stop.Name = "lblT1Stop";
            this.lblT1Stop.Size = new System.Drawing.Size(90, 21);
            this.lblT1Stop.Text = "Raja 1 loppu";
            // 
            // txtT1Stop
            // 
            this.txtT1Stop.Location = new System.Drawing.Point(108, 147);
            this.txtT1Stop.Name = "txtT1Stop";
            this.txtT1Stop.Size = new System.Drawing.Size(150, 21);
            this.txtT1Stop.TabIndex = 5;
            // 
            // lblT2Start
            // 
            this.lblT2Start.Location = new System.Drawing.Point(12, 177);
            this.lblT2Start.Name = "lblT2Start";
            this.lblT2Start.Size = new System.Drawing.Size(90, 21);
            this.lblT2Start.Text = "Raja 2 alku";
            // 
            // txtT2Start
            // 
            this.txtT2Start.Location = new System.Drawing.Point(108, 174);
            this.txtT2Start.Name = "txtT2Start";
            this.txtT2Start.Size = new System.Drawing.Size(150, 21);
            this.txtT2Start.TabIndex = 6;
            // 
            // lblT2Stop
            // 
            this.lblT2Stop.Location = new System.Drawing.Point(12, 204);
            this.lblT2Stop.Name = "lblT2Stop";
            this.lblT2Stop.Size = new System.Drawing.Size(90, 21);
            this.lblT2Stop.Text = "Raja 2 loppu";
            // 
            // txtT2Stop
            // 
            this.txtT2Stop.Location = new System.Drawing.Point(108, 201);
            this.txtT2Stop.Name = "txtT2Stop";
            this.txtT2Stop.Size = new System.Drawing.Size(150, 21);
            this.txtT2Stop.TabIndex = 7;
            // 
            // lblDigitalScale
            // 
            this.lblDigitalScale.Location = new System.Drawing.Point(12, 231);
            this.lblDigitalScale.Name = "lblDigitalScale";
            this.lblDigitalScale.Size = new System.Drawing.Size(90, 21);
            this.lblDigitalScale.Text = "Digital scale";
            // 
            // txtDigitalScale
            // 
            this.txtDigitalScale.Location = new System.Drawing.Point(108, 228);
            this.txtDigitalScale.Name = "txtDigitalScale";
            this.txtDigitalScale.Size = new System.Drawing.Size(150, 21);
            this.txtDigitalScale.TabIndex = 8;
            // 
            // lblValueScale
            // 
            this.lblValueScale.Location = new System.Drawing.Point(12, 258);
            this.lblValueScale.Name = "lblValueScale";
            this.lblValueScale.Size = new System.Drawing.Size(90, 21);
            this.lblValueScale.Text = "Value scale";
            // 
            // txtValueScale
            // 
            this.txtValueScale.Location = new System.Drawing.Point(108, 255);
            this.txtValueScale.Name = "txtValueScale";
            this.txtValueScale.Size = new System.Drawing.Size(150, 21);
            this.txtValueScale.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(12, 285);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnDelete.Location = new System.Drawing.Point(96, 285);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(180, 285);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAddGauge
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 320);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lblItem);
            this.Controls.Add(this.cmbItem);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.txtMin);
            this.Controls.Add(this.lblT1Start);
            this.Controls.Add(this.txtT1Start);
            this.Controls.Add(this.lblT1Stop);
            this.Controls.Add(this.txtT1Stop);
            this.Controls.Add(this.lblT2Start);
            this.Controls.Add(this.txtT2Start);
            this.Controls.Add(this.lblT2Stop);
            this.Controls.Add(this.txtT2Stop);
            this.Controls.Add(this.lblDigitalScale);
            this.Controls.Add(this.txtDigitalScale);
            this.Controls.Add(this.lblValueScale);
            this.Controls.Add(this.txtValueScale);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddGauge";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gauge";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label lblItem;
        private System.Windows.Forms.ComboBox cmbItem;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.Label lblT1Start;
        private System.Windows.Forms.TextBox txtT1Start;
        private System.Windows.Forms.Label lblT1Stop;
        private System.Windows.Forms.TextBox txtT1Stop;
        private System.Windows.Forms.Label lblT2Start;
        private System.Windows.Forms.TextBox txtT2Start;
        private System.Windows.Forms.Label lblT2Stop;
        private System.Windows.Forms.TextBox txtT2Stop;
        private System.Windows.Forms.Label lblDigitalScale;
        private System.Windows.Forms.TextBox txtDigitalScale;
        private System.Windows.Forms.Label lblValueScale;
        private System.Windows.Forms.TextBox txtValueScale;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;
    }
}
