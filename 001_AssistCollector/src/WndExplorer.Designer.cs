namespace AssistCollector
{
    partial class WndExplorer
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ilvFile = new AssistCollector.ImageListView();
            this.dgvFile = new System.Windows.Forms.DataGridView();
            this.cmsFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangeFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreationDate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRegistrationDate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSlimer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiTag = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiThumb = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGifAnime = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiProperty = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAnalyze = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiUnReg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiOtherCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiThumbView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDetailView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRegistView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFile)).BeginInit();
            this.cmsFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilvFile
            // 
            this.ilvFile.ContextMenuStrip = this.cmsFile;
            this.ilvFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ilvFile.Location = new System.Drawing.Point(0, 0);
            this.ilvFile.AllowDrop = true;
            this.ilvFile.Name = "ilvFile";
            this.ilvFile.Size = new System.Drawing.Size(600, 400);
            this.ilvFile.TabIndex = 0;
            // 
            // dgvFile
            // 
            this.dgvFile.AllowDrop = true;
            this.dgvFile.AllowUserToAddRows = false;
            this.dgvFile.AllowUserToDeleteRows = false;
            this.dgvFile.AllowUserToOrderColumns = true;
            this.dgvFile.AllowUserToResizeRows = false;
            this.dgvFile.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvFile.ContextMenuStrip = this.cmsFile;
            this.dgvFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFile.Location = new System.Drawing.Point(0, 0);
            this.dgvFile.Name = "dgvFile";
            this.dgvFile.ReadOnly = true;
            this.dgvFile.RowHeadersVisible = false;
            this.dgvFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFile.Size = new System.Drawing.Size(600, 400);
            this.dgvFile.TabIndex = 1;
            this.dgvFile.Visible = false;
            this.dgvFile.VirtualMode = true;
            // 
            // cmsFile
            // 
            this.cmsFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRename,
            this.tsmiChangeFolder,
            this.tsmiCreationDate,
            this.tsmiRegistrationDate,
            this.tsmiSlimer,
            this.toolStripMenuItem1,
            this.tsmiTag,
            this.tsmiThumb,
            this.tsmiGifAnime,
            this.tsmiProperty,
            this.tsmiAnalyze,
            this.toolStripMenuItem4,
            this.tsmiUnReg,
            this.tsmiDeleteFile,
            this.toolStripMenuItem2,
            this.tsmiOtherCmd,
            this.toolStripMenuItem3,
            this.tsmiView,
            this.tsmiSelectAll});
            this.cmsFile.Name = "cmsFile";
            this.cmsFile.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFile_Opening);
            // 
            // tsmiRename
            // 
            this.tsmiRename.Name = "tsmiRename";
            this.tsmiRename.Click += new System.EventHandler(this.tsmiRename_Click);
            // 
            // tsmiChangeFolder
            // 
            this.tsmiChangeFolder.Name = "tsmiChangeFolder";
            this.tsmiChangeFolder.Click += new System.EventHandler(this.tsmiChangeFolder_Click);
            // 
            // tsmiCreationDate
            // 
            this.tsmiCreationDate.Name = "tsmiCreationDate";
            this.tsmiCreationDate.Click += new System.EventHandler(this.tsmiCreationDate_Click);
            // 
            // tsmiRegistrationDate
            // 
            this.tsmiRegistrationDate.Name = "tsmiRegistrationDate";
            this.tsmiRegistrationDate.Click += new System.EventHandler(this.tsmiRegistrationDate_Click);
            // 
            // tsmiSlimer
            // 
            this.tsmiSlimer.Name = "tsmiSlimer";
            this.tsmiSlimer.Click += new System.EventHandler(this.tsmiSlimer_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // tsmiTag
            // 
            this.tsmiTag.Name = "tsmiTag";
            this.tsmiTag.Click += new System.EventHandler(this.tsmiTag_Click);
            // 
            // tsmiThumb
            // 
            this.tsmiThumb.Name = "tsmiThumb";
            this.tsmiThumb.Click += new System.EventHandler(this.tsmiThumb_Click);
            // 
            // tsmiGifAnime
            // 
            this.tsmiGifAnime.Name = "tsmiGifAnime";
            this.tsmiGifAnime.Click += new System.EventHandler(this.tsmiGifAnime_Click);
            // 
            // tsmiProperty
            // 
            this.tsmiProperty.Name = "tsmiProperty";
            this.tsmiProperty.Click += new System.EventHandler(this.tsmiProperty_Click);
            // 
            // tsmiAnalyze
            // 
            this.tsmiAnalyze.Name = "tsmiAnalyze";
            this.tsmiAnalyze.Click += new System.EventHandler(this.tsmiAnalyze_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // tsmiUnReg
            // 
            this.tsmiUnReg.Name = "tsmiUnReg";
            this.tsmiUnReg.Click += new System.EventHandler(this.tsmiUnReg_Click);
            // 
            // tsmiDeleteFile
            // 
            this.tsmiDeleteFile.Name = "tsmiDeleteFile";
            this.tsmiDeleteFile.Click += new System.EventHandler(this.tsmiDeleteFile_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // tsmiOtherCmd
            // 
            this.tsmiOtherCmd.Name = "tsmiOtherCmd";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // tsmiView
            // 
            this.tsmiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiThumbView,
            this.tsmiDetailView,
            this.tsmiRegistView});
            this.tsmiView.Name = "tsmiView";
            // 
            // tsmiThumbView
            // 
            this.tsmiThumbView.Name = "tsmiThumbView";
            this.tsmiThumbView.Click += new System.EventHandler(this.tsmiThumbView_Click);
            // 
            // tsmiDetailView
            // 
            this.tsmiDetailView.Name = "tsmiDetailView";
            this.tsmiDetailView.Click += new System.EventHandler(this.tsmiDetailView_Click);
            // 
            // tsmiRegistView
            // 
            this.tsmiRegistView.Name = "tsmiRegistView";
            this.tsmiRegistView.Click += new System.EventHandler(this.tsmiRegistView_Click);
            // 
            // tsmiSelectAll
            // 
            this.tsmiSelectAll.Name = "tsmiSelectAll";
            this.tsmiSelectAll.Click += new System.EventHandler(this.tsmiSelectAll_Click);
            // 
            // WndExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.dgvFile);
            this.Controls.Add(this.ilvFile);
            this.Name = "WndExplorer";
            this.Load += new System.EventHandler(this.WndExplorer_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndExplorer_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFile)).EndInit();
            this.cmsFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private AssistCollector.ImageListView ilvFile;
        private System.Windows.Forms.DataGridView dgvFile;
        private System.Windows.Forms.ContextMenuStrip cmsFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiChangeFolder;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreationDate;
        private System.Windows.Forms.ToolStripMenuItem tsmiRegistrationDate;
        private System.Windows.Forms.ToolStripMenuItem tsmiSlimer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiTag;
        private System.Windows.Forms.ToolStripMenuItem tsmiThumb;
        private System.Windows.Forms.ToolStripMenuItem tsmiGifAnime;
        private System.Windows.Forms.ToolStripMenuItem tsmiProperty;
        private System.Windows.Forms.ToolStripMenuItem tsmiAnalyze;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tsmiUnReg;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteFile;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiOtherCmd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tsmiView;
        private System.Windows.Forms.ToolStripMenuItem tsmiThumbView;
        private System.Windows.Forms.ToolStripMenuItem tsmiDetailView;
        private System.Windows.Forms.ToolStripMenuItem tsmiRegistView;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectAll;
    }
}
