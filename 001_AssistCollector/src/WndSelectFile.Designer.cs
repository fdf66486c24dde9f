namespace AssistCollector
{
    partial class WndSelectFile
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cmbExts = new System.Windows.Forms.ComboBox();
            this.chkSubFolder = new System.Windows.Forms.CheckBox();
            this.lblExts = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtExceptionFolder = new System.Windows.Forms.TextBox();
            this.txtExceptionFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkAddTag = new System.Windows.Forms.CheckBox();
            this.txtAddTag = new System.Windows.Forms.TextBox();
            this.btnAddTag = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 298);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 32);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "xxx";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(287, 298);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(104, 32);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "xxx";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cmbExts
            // 
            this.cmbExts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbExts.FormattingEnabled = true;
            this.cmbExts.Location = new System.Drawing.Point(12, 38);
            this.cmbExts.Name = "cmbExts";
            this.cmbExts.Size = new System.Drawing.Size(489, 26);
            this.cmbExts.TabIndex = 10;
            // 
            // chkSubFolder
            // 
            this.chkSubFolder.AutoSize = true;
            this.chkSubFolder.Location = new System.Drawing.Point(12, 70);
            this.chkSubFolder.Name = "chkSubFolder";
            this.chkSubFolder.Size = new System.Drawing.Size(89, 22);
            this.chkSubFolder.TabIndex = 11;
            this.chkSubFolder.Text = "checkBox1";
            this.chkSubFolder.UseVisualStyleBackColor = true;
            // 
            // lblExts
            // 
            this.lblExts.AutoSize = true;
            this.lblExts.Location = new System.Drawing.Point(12, 17);
            this.lblExts.Name = "lblExts";
            this.lblExts.Size = new System.Drawing.Size(46, 18);
            this.lblExts.TabIndex = 12;
            this.lblExts.Text = "lblExts";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 18);
            this.label1.TabIndex = 13;
            this.label1.Text = "label1";
            // 
            // txtExceptionFolder
            // 
            this.txtExceptionFolder.Location = new System.Drawing.Point(12, 123);
            this.txtExceptionFolder.Name = "txtExceptionFolder";
            this.txtExceptionFolder.Size = new System.Drawing.Size(489, 25);
            this.txtExceptionFolder.TabIndex = 14;
            // 
            // txtExceptionFile
            // 
            this.txtExceptionFile.Location = new System.Drawing.Point(12, 181);
            this.txtExceptionFile.Name = "txtExceptionFile";
            this.txtExceptionFile.Size = new System.Drawing.Size(489, 25);
            this.txtExceptionFile.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 18);
            this.label2.TabIndex = 15;
            this.label2.Text = "label2";
            // 
            // chkAddTag
            // 
            this.chkAddTag.AutoSize = true;
            this.chkAddTag.Location = new System.Drawing.Point(12, 221);
            this.chkAddTag.Name = "chkAddTag";
            this.chkAddTag.Size = new System.Drawing.Size(89, 22);
            this.chkAddTag.TabIndex = 17;
            this.chkAddTag.Text = "checkBox1";
            this.chkAddTag.UseVisualStyleBackColor = true;
            this.chkAddTag.CheckedChanged += new System.EventHandler(this.chkAddTag_CheckedChanged);
            // 
            // txtAddTag
            // 
            this.txtAddTag.Enabled = false;
            this.txtAddTag.Location = new System.Drawing.Point(15, 249);
            this.txtAddTag.Name = "txtAddTag";
            this.txtAddTag.ReadOnly = true;
            this.txtAddTag.Size = new System.Drawing.Size(444, 25);
            this.txtAddTag.TabIndex = 18;
            // 
            // btnAddTag
            // 
            this.btnAddTag.Enabled = false;
            this.btnAddTag.Location = new System.Drawing.Point(454, 244);
            this.btnAddTag.Name = "btnAddTag";
            this.btnAddTag.Size = new System.Drawing.Size(47, 34);
            this.btnAddTag.TabIndex = 19;
            this.btnAddTag.Text = "button1";
            this.btnAddTag.UseVisualStyleBackColor = true;
            this.btnAddTag.Click += new System.EventHandler(this.btnAddTag_Click);
            // 
            // WndSelectFile
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(513, 343);
            this.ControlBox = false;
            this.Controls.Add(this.btnAddTag);
            this.Controls.Add(this.txtAddTag);
            this.Controls.Add(this.chkAddTag);
            this.Controls.Add(this.txtExceptionFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtExceptionFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblExts);
            this.Controls.Add(this.chkSubFolder);
            this.Controls.Add(this.cmbExts);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "WndSelectFile";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WndSelectExtension";
            this.Load += new System.EventHandler(this.WndSelectExtension_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.ComboBox cmbExts;
        public System.Windows.Forms.CheckBox chkSubFolder;
        private System.Windows.Forms.Label lblExts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtExceptionFolder;
        private System.Windows.Forms.TextBox txtExceptionFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAddTag;
        private System.Windows.Forms.Button btnAddTag;
        public System.Windows.Forms.CheckBox chkAddTag;
    }
}
