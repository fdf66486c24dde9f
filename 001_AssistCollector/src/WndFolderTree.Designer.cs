using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    partial class WndFolderTree
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvFolder = new AssistCollector.FolderTreeView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenWnd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRegist = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDVDReg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteReg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRenFolderName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMoveFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPasteFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDeleteFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvFolder
            // 
            this.tvFolder.ContextMenuNode = null;
            this.tvFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolder.Location = new System.Drawing.Point(0, 0);
            this.tvFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tvFolder.Name = "tvFolder";
            this.tvFolder.NodeContextMenuStrip = null;
            this.tvFolder.Size = new System.Drawing.Size(331, 393);
            this.tvFolder.TabIndex = 0;
            this.tvFolder.TargetNode = null;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUpdate,
            this.tsmiOpenWnd,
            this.tsmiOpen,
            this.toolStripMenuItem1,
            this.tsmiRegist,
            this.tsmiDVDReg,
            this.tsmiDeleteReg,
            this.tsmiDeleteFile,
            this.toolStripMenuItem2,
            this.tsmiRenFolderName,
            this.tsmiCreateFolder,
            this.tsmiMoveFolder,
            this.tsmiPasteFolder,
            this.toolStripMenuItem3,
            this.tsmiDeleteFolder});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(170, 308);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Name = "tsmiUpdate";
            this.tsmiUpdate.Size = new System.Drawing.Size(169, 22);
            this.tsmiUpdate.Text = "Update";
            this.tsmiUpdate.Click += new System.EventHandler(this.tsmiUpdate_Click);
            // 
            // tsmiOpenWnd
            // 
            this.tsmiOpenWnd.Name = "tsmiOpenWnd";
            this.tsmiOpenWnd.Size = new System.Drawing.Size(169, 22);
            this.tsmiOpenWnd.Text = "OpenWnd";
            this.tsmiOpenWnd.Click += new System.EventHandler(this.tsmiOpenWnd_Click);
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.Size = new System.Drawing.Size(169, 22);
            this.tsmiOpen.Text = "Open";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(166, 6);
            // 
            // tsmiRegist
            // 
            this.tsmiRegist.Name = "tsmiRegist";
            this.tsmiRegist.Size = new System.Drawing.Size(169, 22);
            this.tsmiRegist.Text = "Regist";
            this.tsmiRegist.Click += new System.EventHandler(this.tsmiRegist_Click);
            // 
            // tsmiDVDReg
            // 
            this.tsmiDVDReg.Name = "tsmiDVDReg";
            this.tsmiDVDReg.Size = new System.Drawing.Size(169, 22);
            this.tsmiDVDReg.Text = "DVDReg";
            this.tsmiDVDReg.Click += new System.EventHandler(this.tsmiDVDReg_Click);
            // 
            // tsmiDeleteReg
            // 
            this.tsmiDeleteReg.Name = "tsmiDeleteReg";
            this.tsmiDeleteReg.Size = new System.Drawing.Size(169, 22);
            this.tsmiDeleteReg.Text = "DeleteReg";
            this.tsmiDeleteReg.Click += new System.EventHandler(this.tsmiDeleteReg_Click);
            // 
            // tsmiDeleteFile
            // 
            this.tsmiDeleteFile.Name = "tsmiDeleteFile";
            this.tsmiDeleteFile.Size = new System.Drawing.Size(169, 22);
            this.tsmiDeleteFile.Text = "DeleteFile";
            this.tsmiDeleteFile.Click += new System.EventHandler(this.tsmiDeleteFile_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(166, 6);
            // 
            // tsmiRenFolderName
            // 
            this.tsmiRenFolderName.Name = "tsmiRenFolderName";
            this.tsmiRenFolderName.Size = new System.Drawing.Size(169, 22);
            this.tsmiRenFolderName.Text = "RenFolderName";
            this.tsmiRenFolderName.Click += new System.EventHandler(this.tsmiChgFolderName_Click);
            // 
            // tsmiCreateFolder
            // 
            this.tsmiCreateFolder.Name = "tsmiCreateFolder";
            this.tsmiCreateFolder.Size = new System.Drawing.Size(169, 22);
            this.tsmiCreateFolder.Text = "CreateFolder";
            this.tsmiCreateFolder.Click += new System.EventHandler(this.tsmiCreateFolder_Click);
            // 
            // tsmiMoveFolder
            // 
            this.tsmiMoveFolder.Name = "tsmiMoveFolder";
            this.tsmiMoveFolder.Size = new System.Drawing.Size(169, 22);
            this.tsmiMoveFolder.Text = "MoveFolder";
            this.tsmiMoveFolder.Click += new System.EventHandler(this.tsmiMoveFolder_Click);
            // 
            // tsmiPasteFolder
            // 
            this.tsmiPasteFolder.Name = "tsmiPasteFolder";
            this.tsmiPasteFolder.Size = new System.Drawing.Size(169, 22);
            this.tsmiPasteFolder.Text = "PasteFolder";
            this.tsmiPasteFolder.Click += new System.EventHandler(this.tsmiPasteFolder_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(166, 6);
            // 
            // tsmiDeleteFolder
            // 
            this.tsmiDeleteFolder.Name = "tsmiDeleteFolder";
            this.tsmiDeleteFolder.Size = new System.Drawing.Size(169, 22);
            this.tsmiDeleteFolder.Text = "DeleteFolder";
            this.tsmiDeleteFolder.Click += new System.EventHandler(this.tsmiDeleteFolder_Click);
            // 
            // WndFolderTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 393);
            this.Controls.Add(this.tvFolder);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WndFolderTree";
            this.Text = "WndFolderTree";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndFolderTree_FormClosed);
            this.Load += new System.EventHandler(this.WndFolderTree_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private FolderTreeView tvFolder;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem tsmiUpdate;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem tsmiRegist;
        private ToolStripMenuItem tsmiDVDReg;
        private ToolStripMenuItem tsmiDeleteReg;
        private ToolStripMenuItem tsmiDeleteFile;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem tsmiRenFolderName;
        private ToolStripMenuItem tsmiMoveFolder;
        private ToolStripMenuItem tsmiDeleteFolder;
        private ToolStripMenuItem tsmiCreateFolder;
        private ToolStripMenuItem tsmiPasteFolder;
        private ToolStripMenuItem tsmiOpenWnd;
        private ToolStripSeparator toolStripMenuItem3;

    }
}
