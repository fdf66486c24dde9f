/*
 * Lets the user build a new thumbnail for one ACFile. It shows the stored thumbnail as both the
 * before and after picture, and a preview panel shows the file itself. A new image can come from
 * the preview, the clipboard or an image file. Every new image goes through createThumb to be
 * resized and marked, then through addBitmap, which either replaces the after picture or, while
 * GIF making is on, inserts it into a frame list capped at ten. A timer steps any animated
 * pictures once per second. On OK the result is written to, or taken from, a temporary file named
 * by CreateThumbFilePath, which the caller must use before Dispose deletes it with every other
 * temporary file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using AssistCollector.Properties;
using ACCom;
using Drawing = System.Drawing;
using ACThumbCom;
// Pictures come through the clipboard stand-in (stubs/XClipboard).
using Clipboard = XClipboard.Clipboard;

namespace AssistCollector
{
    /// <summary>サムネイル作成 Window クラスです。</summary>
    public class WndThumbCreator : Form, IDisposable
    {
        #region メンバー変数

        /// <summary>必要なデザイナ変数です。</summary>
        private IContainer components;

        private Button btnCancel;
        private Button btnOK;
        private Label label4;
        private Label label5;
        /// <summary>
        /// Holds the GIF frame interval; it is accepted only as a whole number from 1 to 60 when
        /// focus leaves the box.
        /// </summary>
        private TextBox txtGifAnimeUpdateInterval;
        private Button btnGifCancel;
        private Label lbGifAnimeUpdateInterval;
        private Button btnApply;
        private Button btnDelFrame;
        private Button btnGifFrameRight;
        /// <summary>
        /// Shows position/count, where the position can be one past the count when the empty slot
        /// after the last frame is selected.
        /// </summary>
        private Label lbGifFrameCount;
        private Button btnGifFrameLeft;
        private Panel panel;
        private Button btnMakeGif;
        private Label label3;
        /// <summary>
        /// Shows the pending thumbnail, or the selected frame while GIF making is on.
        /// </summary>
        private PictureBox picAfter;
        /// <summary>
        /// Shows acFile itself; btnApply takes its current picture as a new source.
        /// </summary>
        private PreviewPanel previewPanel;
        private Button btnImage;
        private Button btnFile;
        private Label label2;
        /// <summary>
        /// Shows the thumbnail copied at load; its Bitmap can be the same object as picAfter's, so
        /// code that disposes picAfter's image checks for that first.
        /// </summary>
        private PictureBox picBefore;
        private Label lblPath;

        /// <summary>Preview に表示中の AC File インスタンスです。</summary>
        private ACFile acFile;

        /// <summary>アニメーションを実行するタイマーです。</summary>
        private System.Windows.Forms.Timer gifTimer;

        /// <summary>操作後に表示するサムネールの GifAnimeStruct です。</summary>
        private GifAnimeStruct picAfterGifAnimeStr;

        /// <summary>操作前に表示するサムネールの GifAnimeStruct です。</summary>
        private GifAnimeStruct picBeforeGifAnimeStr;

        /// <summary>サムネール一時ファイル群です。</summary>
        private List<string> useTempFileList = new List<string>();

        /// <summary>GifA 作成追加用ファイルパスです。</summary>
        private string gifFilePath = "";

        /// <summary>Gif 作成中かを判断できます。</summary>
        private bool IsMakingGif;
        /// <summary>サムネールを退避します。</summary>
        private Bitmap saveBitmap;
        /// <summary>Gif フレーム群を格納します。</summary>
        private List<Bitmap> gifFrames;
        /// <summary>現在表示中の Gif フレーム位置です。</summary>
        private int currentFrameIndex;

        /// <summary>サムネールの対象となるファイルが更新されているかを判定できます。</summary>
        private bool thumbChange;

        /// <summary>アニメーション画像の表示中エラーを通知済みかを判定できます。</summary>
        private bool errorNotified;

        #endregion

        #region Dispose

        /// <summary>
        /// 使用中のリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Also reached through base.Dispose() in the public Dispose below, after images and
            // temporary files are released.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コード編集ツールを使用した画面でコードを変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtGifAnimeUpdateInterval = new System.Windows.Forms.TextBox();
            this.btnGifCancel = new System.Windows.Forms.Button();
            this.lbGifAnimeUpdateInterval = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnDelFrame = new System.Windows.Forms.Button();
            this.btnGifFrameRight = new System.Windows.Forms.Button();
            this.lbGifFrameCount = new System.Windows.Forms.Label();
            this.btnGifFrameLeft = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.previewPanel = new AssistCollector.PreviewPanel();
            this.btnMakeGif = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.picAfter = new System.Windows.Forms.PictureBox();
            this.btnImage = new System.Windows.Forms.Button();
            this.btnFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.picBefore = new System.Windows.Forms.PictureBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAfter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBefore)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(527, 347);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 32);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "xxx";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(417, 347);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(104, 32);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "xxx";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(46, 309);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 10);
            this.label4.TabIndex = 80;
            this.label4.Text = "(1～60)";
            this.label4.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(107, 182);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 11);
            this.label5.TabIndex = 81;
            this.label5.Text = "現在コマ/指定済コマ数：";
            this.label5.Visible = false;
            // 
            // txtGifAnimeUpdateInterval
            // 
            this.txtGifAnimeUpdateInterval.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtGifAnimeUpdateInterval.Location = new System.Drawing.Point(19, 305);
            this.txtGifAnimeUpdateInterval.Name = "txtGifAnimeUpdateInterval";
            this.txtGifAnimeUpdateInterval.Size = new System.Drawing.Size(25, 18);
            this.txtGifAnimeUpdateInterval.TabIndex = 76;
            this.txtGifAnimeUpdateInterval.Text = "00";
            this.txtGifAnimeUpdateInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGifAnimeUpdateInterval.Visible = false;
            this.txtGifAnimeUpdateInterval.Leave += new System.EventHandler(this.txtGifAnimeUpdateInterval_Leave);
            // 
            // btnGifCancel
            // 
            this.btnGifCancel.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGifCancel.Location = new System.Drawing.Point(15, 259);
            this.btnGifCancel.Name = "btnGifCancel";
            this.btnGifCancel.Size = new System.Drawing.Size(74, 21);
            this.btnGifCancel.TabIndex = 78;
            this.btnGifCancel.Text = "xxx";
            this.btnGifCancel.UseVisualStyleBackColor = true;
            this.btnGifCancel.Visible = false;
            this.btnGifCancel.Click += new System.EventHandler(this.btnGifCancel_Click);
            // 
            // lbGifAnimeUpdateInterval
            // 
            this.lbGifAnimeUpdateInterval.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbGifAnimeUpdateInterval.Location = new System.Drawing.Point(17, 292);
            this.lbGifAnimeUpdateInterval.Name = "lbGifAnimeUpdateInterval";
            this.lbGifAnimeUpdateInterval.Size = new System.Drawing.Size(59, 10);
            this.lbGifAnimeUpdateInterval.TabIndex = 77;
            this.lbGifAnimeUpdateInterval.Text = "xxx";
            this.lbGifAnimeUpdateInterval.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnApply.Location = new System.Drawing.Point(253, 230);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(42, 32);
            this.btnApply.TabIndex = 71;
            this.btnApply.Text = "＜＜";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnDelFrame
            // 
            this.btnDelFrame.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelFrame.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDelFrame.Location = new System.Drawing.Point(219, 196);
            this.btnDelFrame.Name = "btnDelFrame";
            this.btnDelFrame.Size = new System.Drawing.Size(20, 20);
            this.btnDelFrame.TabIndex = 79;
            this.btnDelFrame.Text = "×";
            this.btnDelFrame.UseVisualStyleBackColor = true;
            this.btnDelFrame.Visible = false;
            this.btnDelFrame.Click += new System.EventHandler(this.btnDelFrame_Click);
            // 
            // btnGifFrameRight
            // 
            this.btnGifFrameRight.BackgroundImage = global::AssistCollector.Properties.Resources.Right;
            this.btnGifFrameRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnGifFrameRight.Location = new System.Drawing.Point(183, 196);
            this.btnGifFrameRight.Name = "btnGifFrameRight";
            this.btnGifFrameRight.Size = new System.Drawing.Size(30, 20);
            this.btnGifFrameRight.TabIndex = 73;
            this.btnGifFrameRight.UseVisualStyleBackColor = true;
            this.btnGifFrameRight.Visible = false;
            this.btnGifFrameRight.Click += new System.EventHandler(this.btnGifFrameRight_Click);
            // 
            // lbGifFrameCount
            // 
            this.lbGifFrameCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbGifFrameCount.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbGifFrameCount.Location = new System.Drawing.Point(139, 196);
            this.lbGifFrameCount.Name = "lbGifFrameCount";
            this.lbGifFrameCount.Size = new System.Drawing.Size(44, 20);
            this.lbGifFrameCount.TabIndex = 74;
            this.lbGifFrameCount.Text = "10/10";
            this.lbGifFrameCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbGifFrameCount.Visible = false;
            // 
            // btnGifFrameLeft
            // 
            this.btnGifFrameLeft.BackgroundImage = global::AssistCollector.Properties.Resources.Left;
            this.btnGifFrameLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnGifFrameLeft.Location = new System.Drawing.Point(109, 196);
            this.btnGifFrameLeft.Name = "btnGifFrameLeft";
            this.btnGifFrameLeft.Size = new System.Drawing.Size(30, 20);
            this.btnGifFrameLeft.TabIndex = 72;
            this.btnGifFrameLeft.UseVisualStyleBackColor = true;
            this.btnGifFrameLeft.Visible = false;
            this.btnGifFrameLeft.Click += new System.EventHandler(this.btnGifFrameLeft_Click);
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.previewPanel);
            this.panel.Location = new System.Drawing.Point(309, 62);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(322, 263);
            this.panel.TabIndex = 70;
            // 
            // previewPanel
            // 
            this.previewPanel.EnabledSlideShow = false;
            this.previewPanel.ImageDirection = 0;
            this.previewPanel.ImageLayout = 0;
            this.previewPanel.ImageReverse = false;
            this.previewPanel.IsEnableControlPanel = false;
            this.previewPanel.IsThumbPreview = true;
            this.previewPanel.Location = new System.Drawing.Point(0, 0);
            this.previewPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.PlayerMute = false;
            this.previewPanel.PlayerRepeat = false;
            this.previewPanel.PlayerVolume = 0;
            this.previewPanel.PreviewMouseMove = false;
            this.previewPanel.Size = new System.Drawing.Size(318, 259);
            this.previewPanel.SlideShowDispSec = 0;
            this.previewPanel.SlideShowPlayNum = 0;
            this.previewPanel.StretchToFit = 0;
            this.previewPanel.SwfVolume = 0;
            this.previewPanel.TabIndex = 0;
            // 
            // btnMakeGif
            // 
            this.btnMakeGif.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnMakeGif.Location = new System.Drawing.Point(15, 237);
            this.btnMakeGif.Name = "btnMakeGif";
            this.btnMakeGif.Size = new System.Drawing.Size(74, 21);
            this.btnMakeGif.TabIndex = 75;
            this.btnMakeGif.Text = "xxx";
            this.btnMakeGif.UseVisualStyleBackColor = true;
            this.btnMakeGif.Click += new System.EventHandler(this.btnMakeGif_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(12, 216);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 18);
            this.label3.TabIndex = 69;
            this.label3.Text = "xxx";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // picAfter
            // 
            this.picAfter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picAfter.Enabled = false;
            this.picAfter.Location = new System.Drawing.Point(95, 216);
            this.picAfter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picAfter.Name = "picAfter";
            this.picAfter.Size = new System.Drawing.Size(144, 108);
            this.picAfter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAfter.TabIndex = 67;
            this.picAfter.TabStop = false;
            // 
            // btnImage
            // 
            this.btnImage.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnImage.Location = new System.Drawing.Point(95, 325);
            this.btnImage.Name = "btnImage";
            this.btnImage.Size = new System.Drawing.Size(68, 23);
            this.btnImage.TabIndex = 82;
            this.btnImage.Text = "xxxx";
            this.btnImage.UseVisualStyleBackColor = true;
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // 
            // btnFile
            // 
            this.btnFile.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnFile.Location = new System.Drawing.Point(169, 325);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(68, 23);
            this.btnFile.TabIndex = 83;
            this.btnFile.Text = "xxx";
            this.btnFile.UseVisualStyleBackColor = true;
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 18);
            this.label2.TabIndex = 68;
            this.label2.Text = "xxx";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // picBefore
            // 
            this.picBefore.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picBefore.Enabled = false;
            this.picBefore.Location = new System.Drawing.Point(95, 62);
            this.picBefore.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picBefore.Name = "picBefore";
            this.picBefore.Size = new System.Drawing.Size(144, 108);
            this.picBefore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBefore.TabIndex = 66;
            this.picBefore.TabStop = false;
            // 
            // lblPath
            // 
            this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPath.Location = new System.Drawing.Point(12, 9);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(618, 40);
            this.lblPath.TabIndex = 11;
            this.lblPath.Text = "label2\r\nxxx";
            // 
            // WndThumbCreator
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(645, 392);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.btnImage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtGifAnimeUpdateInterval);
            this.Controls.Add(this.btnGifCancel);
            this.Controls.Add(this.lbGifAnimeUpdateInterval);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnDelFrame);
            this.Controls.Add(this.btnGifFrameRight);
            this.Controls.Add(this.lbGifFrameCount);
            this.Controls.Add(this.btnGifFrameLeft);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.btnMakeGif);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picAfter);
            this.Controls.Add(this.picBefore);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WndThumbCreator";
            this.ShowInTaskbar = false;
            this.Text = "WndThumbCreator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WndThumbCreator_FormClosing);
            this.Load += new System.EventHandler(this.WndThumbCreator_Load);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAfter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBefore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>作成されたサムネイルファイルパスを取得します。</summary>
        public string CreateThumbFilePath { get; set; }

        #region event handler

        /// <summary>コンストラクタです。</summary>
        public WndThumbCreator()
        {
            // Only builds the controls; texts, pictures and the timer are set up in Load once
            // acFile is known.
            InitializeComponent();
        }

        /// <summary>Dialog を表示します。</summary>
        /// <param name="acFile">サムネイル作成対象の AC File インスタンスです。</param>
        /// <returns>DialogResult</returns>
        public DialogResult ShowDialog(ACFile acFile)
        {
            // Load reads acFile for its path, thumbnail and preview, so the dialog must be opened
            // through this overload; the parameterless ShowDialog leaves acFile unset.
            this.acFile = acFile;
            return ShowDialog();
        }

        /// <summary>Form の Load イベントハンドラです。</summary>
        private void WndThumbCreator_Load(object sender, EventArgs e)
        {
            // Caption
            Text = ResMgr.Msgs.M02500;
            // Label
            label2.Text = ResMgr.Msgs.M02502;
            label3.Text = ResMgr.Msgs.M02503;
            btnMakeGif.Text = ResMgr.Msgs.M02504;
            btnGifCancel.Text = ResMgr.Msgs.M00501; // 取消
            lbGifAnimeUpdateInterval.Text = ResMgr.Msgs.M02505;
            label5.Text = ResMgr.Msgs.M02506;
            btnOK.Text = ResMgr.Msgs.M00500; // OK
            btnCancel.Text = ResMgr.Msgs.M00501; // 取消
            btnImage.Text = ResMgr.Msgs.M0250B;
            btnFile.Text = ResMgr.Msgs.M0250C;

            // Labe
            lblPath.Text = acFile.FullPath;

            // Text の設定
            txtGifAnimeUpdateInterval.Text = ResMgr.Params.GifAnimeUpdateInterval.ToString();

            // 表示背景色の設定を行う
            picBefore.BackColor = ResMgr.ThumbBGColor;
            picAfter.BackColor = ResMgr.ThumbBGColor;

            // Before の画像を表示
            if (ResMgr.ACThumbMgr.ExistThumbFile(acFile, 0))
            {
                // The stored thumbnail is copied to a temporary file and loaded from there; the
                // path is listed so Dispose deletes it.
                string tempFilePath = ACCom.ComFunc.GetTempFileName();
                if (ResMgr.ACThumbMgr.CopyThumbnail(acFile, tempFilePath))
                {
                    // サムネール作成まで候補として一時ファイル保存
                    useTempFileList.Add(tempFilePath);

                    try
                    {
                        Bitmap bmp = new Bitmap(tempFilePath);
                        if (Drawing.ImageAnimator.CanAnimate(bmp))
                        {
                            // Each picture gets its own GifAnimeStruct over the same Bitmap so the
                            // two can be stepped and reset separately.
                            picBeforeGifAnimeStr = new GifAnimeStruct(bmp);
                            picAfterGifAnimeStr = new GifAnimeStruct(bmp);
                        }
                        // Both pictures hold the same Bitmap object until a new image replaces the
                        // after one.
                        picBefore.Image = bmp;
                        picAfter.Image = bmp;
                    }
                    catch (Exception ex)
                    {
                        // A load failure is only reported; the dialog still opens with empty
                        // pictures.
                        ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02508);
                        MessageBox.Show(ResMgr.Msgs.M02508, ResMgr.ACAplName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            // PreviewPanelの準備
            ACFileList acFilelist = new ACFileList();
            acFilelist.Add(acFile);
            // The list holds just this file, and index 0 selects it.
            previewPanel.Display(acFilelist, 0);

            // GifAnimeTimer 関連
            gifTimer = new System.Windows.Forms.Timer();
            gifTimer.Tick += new EventHandler(gifTimer_Tick);

            // 表示後用
            gifTimer.Interval = 1000;
            // The interval is set once; Tick stops and restarts the timer around each step instead
            // of letting it run freely.
            gifTimer.Start();
        }

        /// <summary>gifTimer の Tick イベントハンドラです。</summary>
        private void gifTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first keeps a further Tick from running while this one waits in a
                // MessageBox, whose message loop could otherwise let the timer fire again. The
                // catch does not restart the timer, so after an exception both pictures stop
                // stepping.
                gifTimer.Stop();

                if (picAfterGifAnimeStr != null)
                {
                    // A true result means the frame changed and the picture must be redrawn.
                    // Success clears errorNotified, so repeated failures show one message and a
                    // failure after a success is reported again.
                    if (picAfterGifAnimeStr.UpdateFrame())
                    {
                        errorNotified = false;
                        picAfter.Invalidate();
                    }
                    else if (picAfterGifAnimeStr.IsErrored && !errorNotified)
                    {
                        errorNotified = true;
                        MessageBox.Show(ResMgr.Msgs.M02507, ResMgr.ACAplName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                if (picBeforeGifAnimeStr != null)
                {
                    // Errors on the before picture are not reported here.
                    if (picBeforeGifAnimeStr.UpdateFrame())
                    {
                        picBefore.Invalidate();
                    }
                }
                gifTimer.Start();
            }
            catch ( Exception ex)
            {
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02507);
                MessageBox.Show(ResMgr.Msgs.M02507, ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>サムネールまたは Gif フレームに Bitmap を追加します。</summary>
        /// <param name="bmp">追加するBitmap。</param>
        private void addBitmap(Bitmap bmp)
        {
            // gif作成を手動でやっていないとき
            if (!IsMakingGif)
            {
                // The old after image is disposed unless it is the very Bitmap picBefore shows, as
                // it is right after Load. Its animation state is dropped first so Tick no longer
                // steps it.
                if (picAfter.Image != null)
                {
                    picAfterGifAnimeStr = null;
                    if (!picAfter.Image.Equals(picBefore.Image)) picAfter.Image.Dispose();
                }
               
                if (Drawing.ImageAnimator.CanAnimate(bmp)) picAfterGifAnimeStr = new GifAnimeStruct(bmp);
                picAfter.Image = bmp;
                // Clearing gifFilePath makes OK save this bitmap as JPEG instead of reusing an
                // earlier GIF file; btnFile_Click sets the path again after this call when it
                // wants its file reused.
                gifFilePath = "";
                thumbChange = true;
            }
            else
            {
                //Gif フレームに挿入
                gifFrames.Insert(currentFrameIndex, bmp);
                // Caps the list at ten frames, dropping from the end: with 10 frames and the
                // cursor at 3, the insert makes 11 and the frame pushed to index 10 is disposed
                // and removed.
                while (10 < gifFrames.Count)
                {
                    gifFrames[10].Dispose();
                    gifFrames.RemoveAt(10);
                }
                displayGifFrame(currentFrameIndex);

                // 見せるために少しだけ間を置く。
                if (9 > currentFrameIndex)
                {
                    // Refresh paints the inserted frame at once, since Sleep blocks the UI thread
                    // for half a second. The cursor then moves one slot on so the next image goes
                    // after this one. At index 9 it stays, so later images replace the tenth
                    // frame.
                    picAfter.Refresh();
                    Thread.Sleep(500);
                    currentFrameIndex++;
                    displayGifFrame(currentFrameIndex);
                }
            }
        }

        /// <summary>「＜＜」button の Click イベントハンドラです。</summary>
        /// <param name="sender">event sender。</param>
        /// <param name="e">event data。</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // 現在の表示画像取得
                Bitmap sourceBmp = (Bitmap)previewPanel.GetCurrentBitmap();
                // A null result shows an information message and leaves both pictures unchanged.
                if (sourceBmp == null)
                {
                    MessageBox.Show(ResMgr.Msgs.M02509, ResMgr.ACAplName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // サムネール作成
                addBitmap(createThumb(sourceBmp));

                // Bitmap Dispose
                sourceBmp.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception here, including a failed cast to Bitmap, is logged and shown as an
                // error.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M02509);
                MessageBox.Show(ResMgr.Msgs.M02509, ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // サムネール作成
        private Bitmap createThumb(Bitmap bmp)
        {
            // aftherサムネール作成
            Bitmap resizeBmp = ComFunc.DrawThumbnail(bmp,
                ResMgr.Params.ThumbSize.Width, ResMgr.Params.ThumbSize.Height,
                ResMgr.ThumbBGColor);

            // アーカイブ系アイコン付加
            if (acFile is ACFileComp ||
                acFile is ACFileSArc ||
                acFile is ACFileZip)
            {
                // Small アイコン描画
                ComFunc.DrawIconImage(resizeBmp, ResMgr.FolderImage24,
                    ComFunc.IconPosition.LeftUp);
            }
            // This check is independent of the archive check above, so one file can get both
            // icons, in opposite corners.
            if (acFile.IsDone(256u))
            {
                // DVD アイコン描画
                ComFunc.DrawIconImage(resizeBmp, ResMgr.DvdImage24,
                    ComFunc.IconPosition.LeftDown);
            }

            return resizeBmp;
        }

        /// <summary>「OK」button の Click イベントハンドラです。</summary>
        /// <param name="sender">event sender。</param>
        /// <param name="e">event data。</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // サムネールを永続化
            if (thumbChange)
            {
                // Only a change made in this dialog produces a file; otherwise CreateThumbFilePath
                // keeps its earlier value, null for a new dialog.
                if (0 < gifFilePath.Length && File.Exists(gifFilePath))
                {
                    // An intact GIF file is handed over as it is, keeping its animation, which a
                    // JPEG save would drop.
                    CreateThumbFilePath = gifFilePath;
                }
                else
                {
                    if (picAfter.Image != null)
                    {
                        // Every other result, including a single frame from GIF making, is written
                        // as a new JPEG temporary file.
                        CreateThumbFilePath = ComFunc.GetTempFileName();
                        picAfter.Image.Save(CreateThumbFilePath, ImageFormat.Jpeg);
                    }
                }
            }

            // 終了処理
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>「取消」button の Click イベントハンドラです。</summary>
        /// <param name="sender">event sender。</param>
        /// <param name="e">event data。</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 終了処理
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>WndThumbCreator_FormClosing の Event hander です。</summary>
        private void WndThumbCreator_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for OK, Cancel and the window's close box alike. The timer is stopped and
            // disposed here so Tick cannot run against the images Dispose releases.
            previewPanel.PreviewClosing();

            if (gifTimer != null)
            {
                gifTimer.Stop();
                gifTimer.Dispose();
            }
        }

        /// <summary>一時ファイル削除処理を行います。</summary>
        public new void Dispose()
        {
            // picAfter/picBeforeのDispose
            if (picAfter.Image != null)
            {
                // PictureBox does not dispose an assigned Image itself, so the pictures' bitmaps
                // are released here by hand.
                picAfter.Image.Dispose();
                picAfter.Image = null;
            }
            if (picBefore.Image != null)
            {
                picBefore.Image.Dispose();
                picBefore.Image = null;
            }

            // 一時ファイル削除
            foreach (string useTempFilepath in useTempFileList)
            {
                // Covers the stored thumbnail copy, reused GIF files and built animations recorded
                // during the session.
                if (File.Exists(useTempFilepath)) File.Delete(useTempFilepath);
            }
            // The handed-over thumbnail is deleted too, so the caller must use or copy
            // CreateThumbFilePath before Dispose; File.Exists is false for a null path, which
            // covers a dialog closed without a change.
            if (File.Exists(CreateThumbFilePath)) File.Delete(CreateThumbFilePath);

            // Dispose
            base.Dispose();
        }

        /// <summary>一時ファイル削除処理を行います。</summary>
        void IDisposable.Dispose()
        {
            // Routes interface calls, such as the end of a using block, to the hiding Dispose
            // above so the temporary files are removed as well.
            Dispose();
        }

        #endregion

        #region アニメgif作成

        /// <summary>
        /// gif作成時の間隔を指定します。
        /// </summary>
        private void txtGifAnimeUpdateInterval_Leave(object sender, EventArgs e)
        {
            int num;
            // Example: " 12 " is trimmed and stored as 12, while "0", "75" or "a" is rejected,
            // shown a message, and the box is refocused with the last stored value selected.
            if (int.TryParse(txtGifAnimeUpdateInterval.Text.Trim(), out num)
                && 0 < num && num <= 60)
            {
                ResMgr.Params.GifAnimeUpdateInterval = num;
            }
            else
            {
                MessageBox.Show(ResMgr.Msgs.M0007D, ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtGifAnimeUpdateInterval.Select();
                txtGifAnimeUpdateInterval.Text = ResMgr.Params.GifAnimeUpdateInterval.ToString();
                txtGifAnimeUpdateInterval.SelectAll();
            }
        }

        /// <summary>
        /// アニメーションgif作成ボタン
        /// </summary>
        private void btnMakeGif_Click(object sender, EventArgs e)
        {
            if (!IsMakingGif)
            {
                IsMakingGif = true;
                // Each session starts at slot 0. gifFrames is created only once, so frames left
                // from an earlier session of this dialog are still there.
                currentFrameIndex = 0;

                btnMakeGif.Text = ResMgr.Msgs.M0250A;
                gifControlEnable(true);

                // 表示中のgifを停止する。
                if (picAfter.Image != null)
                {
                    // The after image is parked in saveBitmap rather than disposed, so cancelling
                    // or finishing with no frames can put it back.
                    saveBitmap = (Bitmap)picAfter.Image;
                    picAfterGifAnimeStr = null;
                    picAfter.Image = null;
                }
                if (gifFrames == null) gifFrames = new List<Bitmap>();

                displayGifFrame(currentFrameIndex);
            }
            else
            {
                // Finishing picks a result by frame count: one frame becomes a still image, two or
                // more become an animated GIF file, and none restores the parked image.
                if (1 == gifFrames.Count)
                {
                    thumbChange = true;
                    gifFilePath = "";
                    // A copy is shown, so the displayed still and the frame in gifFrames are
                    // separate objects. The cleared gifFilePath makes OK save it as JPEG.
                    picAfter.Image = new Bitmap(gifFrames[0]);
                }
                else if (1 < gifFrames.Count)
                {
                    thumbChange = true;
                    this.Cursor = Cursors.WaitCursor;

                    // Frames go to a new temporary GIF, and the after picture is reloaded from
                    // that file so OK can hand the file over itself. For an interval of 5, 500 is
                    // passed as the delay.
                    gifFilePath = ComFunc.GetTempFileName();
                    GifFileCreator gifCreater =
                        new GifFileCreator(gifFrames.ToArray());
                    gifCreater.MakeAnimetedGifFile2(gifFilePath,
                        ResMgr.Params.GifAnimeUpdateInterval * 100,
                        ResMgr.ThumbBGColor);
                    gifCreater.Dispose();
                    picAfter.Image = new Bitmap(gifFilePath);
                    useTempFileList.Add(gifFilePath);
                    this.Cursor = Cursors.Default;
                }
                // フレームが0個で退避絵があったら、元に戻す
                else if (saveBitmap != null)
                {
                    picAfter.Image = saveBitmap;
                    if (Drawing.ImageAnimator.CanAnimate(picAfter.Image))
                        picAfterGifAnimeStr = new GifAnimeStruct((Bitmap)picAfter.Image);
                    saveBitmap = null;
                }

                // 退避絵が残っていたら消しておく
                if (saveBitmap != null)
                {
                    // When frames replaced the parked image it is no longer needed; it is kept
                    // only if it is the Bitmap picBefore still shows.
                    if (!saveBitmap.Equals(picBefore.Image)) saveBitmap.Dispose();
                    saveBitmap = null;
                }

                // An animated result restarts both sides: the after picture gets a fresh
                // GifAnimeStruct and the before picture returns to its first frame, so the two
                // start together.
                if (Drawing.ImageAnimator.CanAnimate(picAfter.Image))
                {
                    picAfterGifAnimeStr = new GifAnimeStruct((Bitmap)picAfter.Image);
                    if (picBeforeGifAnimeStr != null)
                    {
                        picBeforeGifAnimeStr.InitialActiveFrame();
                        picBefore.Invalidate();
                    }
                }

                IsMakingGif = false;
                btnMakeGif.Text = ResMgr.Msgs.M02504;
                gifControlEnable(false);
            }
        }

        /// <summary>
        /// アニメーションgifキャンセルボタン
        /// </summary>
        private void btnGifCancel_Click(object sender, EventArgs e)
        {
            // gifの退避絵がまだ残っていたら、ここでサムネールに格納する。
            if (saveBitmap != null)
            {
                // Frames in gifFrames are kept for the next session; only the after picture is
                // restored here.
                picAfter.Image = saveBitmap;
                if (Drawing.ImageAnimator.CanAnimate(picAfter.Image))
                    picAfterGifAnimeStr = new GifAnimeStruct((Bitmap)picAfter.Image);
                saveBitmap = null;
            }
            else
            {
                // Nothing was parked, so the after picture was empty before the session began.
                picAfter.Image = null;
            }

            // Gif 作成未選択にして表示更新
            IsMakingGif = false;
            btnMakeGif.Text = ResMgr.Msgs.M02504;
            gifControlEnable(false);
        }

        /// <summary>Gif 作成フレームをindex指定して表示する。</summary>
        /// <param name="frameIndex">要素番号。</param>
        private void displayGifFrame(int frameIndex)
        {
            // フレームの数字更新
            lbGifFrameCount.Text = (frameIndex + 1) + "/" + gifFrames.Count;

            // 表示フレームを切り替える
            if (frameIndex < gifFrames.Count)
            {
                // A frameIndex equal to gifFrames.Count is the empty slot after the last frame,
                // where the next image is appended. For example, with 3 frames, index 3 shows
                // "4/3", no picture and a disabled delete button.
                picAfter.Image = gifFrames[frameIndex];
                btnDelFrame.Enabled = true;
            }
            else
            {
                picAfter.Image = null;
                btnDelFrame.Enabled = false;
            }
            btnGifFrameLeft.Enabled = (0 < frameIndex);
            // Right stops at index 9, the tenth slot, and at the empty slot, so button use keeps
            // the index from 0 to min(Count, 9).
            btnGifFrameRight.Enabled = (9 > frameIndex
                                      && frameIndex < gifFrames.Count);
        }

        /// <summary>Gif 作成に必要なオブジェクトを画面上で表示します。</summary>
        /// <param name="enable">作成画面にするならtrue。</param>
        private void gifControlEnable(bool enable)
        {
            lbGifAnimeUpdateInterval.Visible = enable;
            txtGifAnimeUpdateInterval.Visible = enable;

            btnGifFrameLeft.Visible = enable;
            lbGifFrameCount.Visible = enable;
            label4.Visible = enable;
            label5.Visible = enable;
            btnDelFrame.Visible = enable;
            btnGifFrameRight.Visible = enable;

            btnGifCancel.Visible = enable;
            // OK and Cancel are disabled while frames are edited, so the session is ended through
            // btnMakeGif or btnGifCancel.
            btnOK.Enabled = !enable;
            btnCancel.Enabled = !enable;
        }

        /// <summary>frame表示コントロールの右ボタン押下</summary>
        private void btnGifFrameRight_Click(object sender, EventArgs e)
        {
            // The index is not checked here; the bounds come from the button states set in
            // displayGifFrame.
            currentFrameIndex++;
            displayGifFrame(currentFrameIndex);
        }

        /// <summary>frame表示コントロールの左ボタン押下</summary>
        private void btnGifFrameLeft_Click(object sender, EventArgs e)
        {
            currentFrameIndex--;
            displayGifFrame(currentFrameIndex);
        }

        /// <summary>削除ボタン押下</summary>
        private void btnDelFrame_Click(object sender, EventArgs e)
        {
            // At the empty slot nothing is removed. Otherwise later frames shift down, and the
            // same index then shows the next frame or the empty slot.
            if (currentFrameIndex < gifFrames.Count)
            {
                // The frame is disposed while picAfter still refers to it; displayGifFrame below
                // assigns the new image right after.
                gifFrames[currentFrameIndex].Dispose();
                gifFrames.RemoveAt(currentFrameIndex);
            }
            displayGifFrame(currentFrameIndex);
        }

        /// <summary>「クリップボードから指定」button の Click イベントハンドラです。</summary>
        /// <param name="sender">event sender。</param>
        /// <param name="e">event data。</param>
        private void btnImage_Click(object sender, EventArgs e)
        {
            try
            {
                IDataObject iData = Clipboard.GetDataObject();
                // A clipboard without bitmap data gives null here, which leads to the message
                // below; so does an empty clipboard, for which Mono gives no data object.
                Bitmap image = iData == null ? null : (Bitmap)iData.GetData(DataFormats.Bitmap);
                if (image != null)
                {
                    // Only the result of createThumb is kept by addBitmap; the clipboard bitmap is
                    // released once that call returns.
                    addBitmap(createThumb(image));
                    image.Dispose();
                }
                else
                {
                    MessageBox.Show(ResMgr.Msgs.M0250D, ResMgr.ACAplName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Clipboard access and thumbnail failures share one logged error message.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>「ローカルストレージ から指定」button の Click イベントハンドラです。</summary>
        /// <param name="sender">event sender。</param>
        /// <param name="e">event data。</param>
        private void btnFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    if (DialogResult.OK == ofd.ShowDialog())
                    {
                        try
                        {
                            // The using block disposes the loaded image at its end, so each branch
                            // hands addBitmap a separate Bitmap: a thumbnail, one reloaded from a
                            // temporary copy, or a copy.
                            using (Bitmap image = new Bitmap(ofd.FileName))
                            {
                                // Gif 以外、またはサイズが異なる場合はサムネールを作成する
                                if (!image.RawFormat.Equals(ImageFormat.Gif)
                                    || (ResMgr.Params.ThumbSize.Width != image.Width
                                        || ResMgr.Params.ThumbSize.Height != image.Height))
                                {
                                    // Example: any PNG, or a GIF whose size differs from
                                    // ThumbSize, is resized and marked through createThumb.
                                    addBitmap(createThumb(image));
                                }
                                else if (image.RawFormat.Equals(ImageFormat.Gif) && !IsMakingGif)
                                {
                                    // Gif で元サイズのならば一時ファイルへ退避しておく
                                    string tempFile = ComFunc.GetTempFileName();
                                    // A GIF already at thumbnail size is saved to a temporary file
                                    // and reloaded from it, and the file is kept for OK to hand
                                    // over.
                                    image.Save(tempFile, ImageFormat.Gif);
                                    useTempFileList.Add(tempFile);
                                    addBitmap(new Bitmap(tempFile));
                                    // This is set after addBitmap, which clears gifFilePath; in
                                    // the reverse order the path would be lost.
                                    gifFilePath = tempFile;
                                }
                                else
                                {
                                    // During GIF making, a GIF at thumbnail size is inserted as a
                                    // copy, since the using block disposes the original.
                                    addBitmap(new Bitmap(image));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M0250E);
                            MessageBox.Show(ResMgr.Msgs.M0250E, ResMgr.ACAplName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // An unreadable or unsupported file gets its own message; the pictures
                            // stay as they were.
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside loading, such as in the open dialog, fall back to the general
                // error message.
                ResMgr.ACLog.WriteException(ex, ResMgr.Msgs.M00026);
                MessageBox.Show(ResMgr.Msgs.M00026, ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
