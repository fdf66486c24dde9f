namespace AssistCollector {
	partial class WndGifAnimeCreator {
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.btnClose = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnDelFrame = new System.Windows.Forms.Button();
			this.btnGifFrameRight = new System.Windows.Forms.Button();
			this.btnGifFrameLeft = new System.Windows.Forms.Button();
			this.panel = new System.Windows.Forms.Panel();
			this.previewPanel = new AssistCollector.PreviewPanel();
			this.picAfter = new System.Windows.Forms.PictureBox();
			this.btnImage = new System.Windows.Forms.Button();
			this.btnFile = new System.Windows.Forms.Button();
			this.btnFileLeft = new System.Windows.Forms.Button();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFileCount = new System.Windows.Forms.TextBox();
			this.lbFileCount = new System.Windows.Forms.Label();
			this.btnFileRight = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtToSec = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.txtToMin = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtFromSec = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFromMin = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtIntervalTime = new System.Windows.Forms.TextBox();
			this.txtFromHour = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtToHour = new System.Windows.Forms.TextBox();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnModify = new System.Windows.Forms.Button();
			this.label55 = new System.Windows.Forms.Label();
			this.btnGifBGColor = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.txtGifUpdateInterval = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.btnApply2 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtGifFrameCount = new System.Windows.Forms.TextBox();
			this.lbGifFrameCount = new System.Windows.Forms.Label();
			this.btnGifFrameTop = new System.Windows.Forms.Button();
			this.btnGifFrameTail = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.txtSize = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picAfter)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(720, 549);
			this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(104, 32);
			this.btnClose.TabIndex = 30;
			this.btnClose.Text = "xxx";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnApply.Location = new System.Drawing.Point(440, 386);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(42, 32);
			this.btnApply.TabIndex = 16;
			this.btnApply.Text = "＜＜";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnDelFrame
			// 
			this.btnDelFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelFrame.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnDelFrame.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnDelFrame.Location = new System.Drawing.Point(398, 120);
			this.btnDelFrame.Name = "btnDelFrame";
			this.btnDelFrame.Size = new System.Drawing.Size(20, 20);
			this.btnDelFrame.TabIndex = 14;
			this.btnDelFrame.Text = "×";
			this.btnDelFrame.UseVisualStyleBackColor = true;
			this.btnDelFrame.Click += new System.EventHandler(this.btnDelFrame_Click);
			// 
			// btnGifFrameRight
			// 
			this.btnGifFrameRight.BackgroundImage = global::AssistCollector.Properties.Resources.Right;
			this.btnGifFrameRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnGifFrameRight.Location = new System.Drawing.Point(268, 116);
			this.btnGifFrameRight.Name = "btnGifFrameRight";
			this.btnGifFrameRight.Size = new System.Drawing.Size(30, 24);
			this.btnGifFrameRight.TabIndex = 12;
			this.btnGifFrameRight.UseVisualStyleBackColor = true;
			this.btnGifFrameRight.Click += new System.EventHandler(this.btnGifFrameRight_Click);
			// 
			// btnGifFrameLeft
			// 
			this.btnGifFrameLeft.BackgroundImage = global::AssistCollector.Properties.Resources.Left;
			this.btnGifFrameLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnGifFrameLeft.Location = new System.Drawing.Point(112, 116);
			this.btnGifFrameLeft.Name = "btnGifFrameLeft";
			this.btnGifFrameLeft.Size = new System.Drawing.Size(30, 24);
			this.btnGifFrameLeft.TabIndex = 8;
			this.btnGifFrameLeft.UseVisualStyleBackColor = true;
			this.btnGifFrameLeft.Click += new System.EventHandler(this.btnGifFrameLeft_Click);
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel.Controls.Add(this.previewPanel);
			this.panel.Location = new System.Drawing.Point(502, 281);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(322, 263);
			this.panel.TabIndex = 70;
			// 
			// previewPanel
			// 
			this.previewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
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
			// picAfter
			// 
			this.picAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.picAfter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.picAfter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picAfter.Enabled = false;
			this.picAfter.Location = new System.Drawing.Point(18, 141);
			this.picAfter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.picAfter.Name = "picAfter";
			this.picAfter.Size = new System.Drawing.Size(400, 400);
			this.picAfter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picAfter.TabIndex = 67;
			this.picAfter.TabStop = false;
			// 
			// btnImage
			// 
			this.btnImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnImage.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnImage.Location = new System.Drawing.Point(17, 549);
			this.btnImage.Name = "btnImage";
			this.btnImage.Size = new System.Drawing.Size(68, 23);
			this.btnImage.TabIndex = 28;
			this.btnImage.Text = "xxxx";
			this.btnImage.UseVisualStyleBackColor = true;
			this.btnImage.Visible = false;
			this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
			// 
			// btnFile
			// 
			this.btnFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnFile.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnFile.Location = new System.Drawing.Point(87, 549);
			this.btnFile.Name = "btnFile";
			this.btnFile.Size = new System.Drawing.Size(68, 23);
			this.btnFile.TabIndex = 29;
			this.btnFile.Text = "xxx";
			this.btnFile.UseVisualStyleBackColor = true;
			this.btnFile.Visible = false;
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			// 
			// btnFileLeft
			// 
			this.btnFileLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFileLeft.BackgroundImage = global::AssistCollector.Properties.Resources.Left;
			this.btnFileLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnFileLeft.Location = new System.Drawing.Point(504, 12);
			this.btnFileLeft.Name = "btnFileLeft";
			this.btnFileLeft.Size = new System.Drawing.Size(100, 24);
			this.btnFileLeft.TabIndex = 17;
			this.btnFileLeft.UseVisualStyleBackColor = true;
			this.btnFileLeft.Click += new System.EventHandler(this.btnFileLeft_Click);
			// 
			// txtPath
			// 
			this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPath.Location = new System.Drawing.Point(502, 60);
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.Size = new System.Drawing.Size(320, 25);
			this.txtPath.TabIndex = 23;
			this.txtPath.Text = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(662, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(14, 20);
			this.label1.TabIndex = 19;
			this.label1.Text = "/";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtFileCount
			// 
			this.txtFileCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFileCount.Location = new System.Drawing.Point(610, 12);
			this.txtFileCount.Name = "txtFileCount";
			this.txtFileCount.Size = new System.Drawing.Size(50, 25);
			this.txtFileCount.TabIndex = 18;
			this.txtFileCount.Text = "99999";
			this.txtFileCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtFileCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFileCount_KeyPress);
			this.txtFileCount.Leave += new System.EventHandler(this.txtFileCount_Leave);
			// 
			// lbFileCount
			// 
			this.lbFileCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbFileCount.Location = new System.Drawing.Point(673, 12);
			this.lbFileCount.Name = "lbFileCount";
			this.lbFileCount.Size = new System.Drawing.Size(50, 25);
			this.lbFileCount.TabIndex = 20;
			this.lbFileCount.Text = "99999";
			this.lbFileCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnFileRight
			// 
			this.btnFileRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFileRight.BackgroundImage = global::AssistCollector.Properties.Resources.Right;
			this.btnFileRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnFileRight.Location = new System.Drawing.Point(724, 12);
			this.btnFileRight.Name = "btnFileRight";
			this.btnFileRight.Size = new System.Drawing.Size(100, 24);
			this.btnFileRight.TabIndex = 21;
			this.btnFileRight.UseVisualStyleBackColor = true;
			this.btnFileRight.Click += new System.EventHandler(this.btnFileRight_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.txtToSec);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.txtToMin);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.txtFromSec);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.txtFromMin);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.txtIntervalTime);
			this.groupBox2.Controls.Add(this.txtFromHour);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.txtToHour);
			this.groupBox2.Location = new System.Drawing.Point(502, 139);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(322, 118);
			this.groupBox2.TabIndex = 26;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "xxx";
			// 
			// txtToSec
			// 
			this.txtToSec.Location = new System.Drawing.Point(264, 35);
			this.txtToSec.Name = "txtToSec";
			this.txtToSec.Size = new System.Drawing.Size(29, 25);
			this.txtToSec.TabIndex = 11;
			this.txtToSec.Text = "999";
			this.txtToSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label13.Location = new System.Drawing.Point(248, 42);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(10, 10);
			this.label13.TabIndex = 10;
			this.label13.Text = "：\r\n";
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label14.Location = new System.Drawing.Point(197, 42);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(10, 10);
			this.label14.TabIndex = 8;
			this.label14.Text = "：\r\n";
			// 
			// txtToMin
			// 
			this.txtToMin.Location = new System.Drawing.Point(213, 35);
			this.txtToMin.Name = "txtToMin";
			this.txtToMin.Size = new System.Drawing.Size(29, 25);
			this.txtToMin.TabIndex = 9;
			this.txtToMin.Text = "999";
			this.txtToMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label7.Location = new System.Drawing.Point(146, 42);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(10, 10);
			this.label7.TabIndex = 6;
			this.label7.Text = "～";
			// 
			// txtFromSec
			// 
			this.txtFromSec.Location = new System.Drawing.Point(111, 35);
			this.txtFromSec.Name = "txtFromSec";
			this.txtFromSec.Size = new System.Drawing.Size(29, 25);
			this.txtFromSec.TabIndex = 5;
			this.txtFromSec.Text = "999";
			this.txtFromSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label11.Location = new System.Drawing.Point(95, 42);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(10, 10);
			this.label11.TabIndex = 4;
			this.label11.Text = "：\r\n";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(44, 42);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(10, 10);
			this.label4.TabIndex = 2;
			this.label4.Text = "：\r\n";
			// 
			// txtFromMin
			// 
			this.txtFromMin.Location = new System.Drawing.Point(60, 35);
			this.txtFromMin.Name = "txtFromMin";
			this.txtFromMin.Size = new System.Drawing.Size(29, 25);
			this.txtFromMin.TabIndex = 3;
			this.txtFromMin.Text = "999";
			this.txtFromMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(7, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 11);
			this.label2.TabIndex = 0;
			this.label2.Text = "xxxxxxxxxx";
			// 
			// txtIntervalTime
			// 
			this.txtIntervalTime.Location = new System.Drawing.Point(9, 86);
			this.txtIntervalTime.Name = "txtIntervalTime";
			this.txtIntervalTime.Size = new System.Drawing.Size(53, 25);
			this.txtIntervalTime.TabIndex = 13;
			this.txtIntervalTime.Text = "99999";
			this.txtIntervalTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFromHour
			// 
			this.txtFromHour.Location = new System.Drawing.Point(9, 35);
			this.txtFromHour.Name = "txtFromHour";
			this.txtFromHour.Size = new System.Drawing.Size(29, 25);
			this.txtFromHour.TabIndex = 1;
			this.txtFromHour.Text = "999";
			this.txtFromHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label6.Location = new System.Drawing.Point(6, 72);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(55, 11);
			this.label6.TabIndex = 12;
			this.label6.Text = "xxxxxxxxxx";
			// 
			// txtToHour
			// 
			this.txtToHour.Location = new System.Drawing.Point(162, 35);
			this.txtToHour.Name = "txtToHour";
			this.txtToHour.Size = new System.Drawing.Size(29, 25);
			this.txtToHour.TabIndex = 7;
			this.txtToHour.Text = "999";
			this.txtToHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnCreate
			// 
			this.btnCreate.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnCreate.Location = new System.Drawing.Point(12, 14);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(74, 25);
			this.btnCreate.TabIndex = 0;
			this.btnCreate.Text = "xxx";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnModify
			// 
			this.btnModify.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnModify.Location = new System.Drawing.Point(12, 64);
			this.btnModify.Name = "btnModify";
			this.btnModify.Size = new System.Drawing.Size(74, 25);
			this.btnModify.TabIndex = 2;
			this.btnModify.Text = "xxx";
			this.btnModify.UseVisualStyleBackColor = true;
			this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
			// 
			// label55
			// 
			this.label55.AutoSize = true;
			this.label55.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label55.Location = new System.Drawing.Point(157, 24);
			this.label55.Name = "label55";
			this.label55.Size = new System.Drawing.Size(29, 18);
			this.label55.TabIndex = 1;
			this.label55.Text = "xxx";
			// 
			// btnGifBGColor
			// 
			this.btnGifBGColor.BackColor = System.Drawing.Color.White;
			this.btnGifBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnGifBGColor.Location = new System.Drawing.Point(160, 56);
			this.btnGifBGColor.Name = "btnGifBGColor";
			this.btnGifBGColor.Size = new System.Drawing.Size(50, 25);
			this.btnGifBGColor.TabIndex = 2;
			this.btnGifBGColor.UseVisualStyleBackColor = false;
			this.btnGifBGColor.Click += new System.EventHandler(this.btnGifBGColor_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.txtHeight);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.txtWidth);
			this.groupBox4.Location = new System.Drawing.Point(10, 24);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(132, 65);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "xxx";
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(63, 34);
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.Size = new System.Drawing.Size(42, 25);
			this.txtHeight.TabIndex = 3;
			this.txtHeight.Text = "9999";
			this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label8.Location = new System.Drawing.Point(63, 21);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(51, 10);
			this.label8.TabIndex = 2;
			this.label8.Text = "xx";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label9.Location = new System.Drawing.Point(2, 21);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(58, 10);
			this.label9.TabIndex = 0;
			this.label9.Text = "xx";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(8, 34);
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Size = new System.Drawing.Size(42, 25);
			this.txtWidth.TabIndex = 1;
			this.txtWidth.Text = "9999";
			this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnSave
			// 
			this.btnSave.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnSave.Location = new System.Drawing.Point(12, 39);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(74, 25);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "xxx";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// txtGifUpdateInterval
			// 
			this.txtGifUpdateInterval.Location = new System.Drawing.Point(95, 62);
			this.txtGifUpdateInterval.Name = "txtGifUpdateInterval";
			this.txtGifUpdateInterval.Size = new System.Drawing.Size(42, 25);
			this.txtGifUpdateInterval.TabIndex = 5;
			this.txtGifUpdateInterval.Text = "99999";
			this.txtGifUpdateInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label10.Location = new System.Drawing.Point(92, 30);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(54, 18);
			this.label10.TabIndex = 3;
			this.label10.Text = "xxx";
			// 
			// btnApply2
			// 
			this.btnApply2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply2.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnApply2.Location = new System.Drawing.Point(440, 182);
			this.btnApply2.Name = "btnApply2";
			this.btnApply2.Size = new System.Drawing.Size(42, 32);
			this.btnApply2.TabIndex = 15;
			this.btnApply2.Text = "＜＜";
			this.btnApply2.UseVisualStyleBackColor = true;
			this.btnApply2.Click += new System.EventHandler(this.btnApply2_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(195, 118);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(17, 20);
			this.label3.TabIndex = 10;
			this.label3.Text = "/";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtGifFrameCount
			// 
			this.txtGifFrameCount.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtGifFrameCount.Location = new System.Drawing.Point(147, 116);
			this.txtGifFrameCount.Name = "txtGifFrameCount";
			this.txtGifFrameCount.Size = new System.Drawing.Size(50, 25);
			this.txtGifFrameCount.TabIndex = 9;
			this.txtGifFrameCount.Text = "99999";
			this.txtGifFrameCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtGifFrameCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGifFrameCount_KeyPress);
			this.txtGifFrameCount.Leave += new System.EventHandler(this.txtGifFrameCount_Leave);
			// 
			// lbGifFrameCount
			// 
			this.lbGifFrameCount.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lbGifFrameCount.Location = new System.Drawing.Point(212, 116);
			this.lbGifFrameCount.Name = "lbGifFrameCount";
			this.lbGifFrameCount.Size = new System.Drawing.Size(50, 25);
			this.lbGifFrameCount.TabIndex = 11;
			this.lbGifFrameCount.Text = "99999";
			this.lbGifFrameCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnGifFrameTop
			// 
			this.btnGifFrameTop.BackgroundImage = global::AssistCollector.Properties.Resources.Rewind;
			this.btnGifFrameTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnGifFrameTop.Location = new System.Drawing.Point(82, 116);
			this.btnGifFrameTop.Name = "btnGifFrameTop";
			this.btnGifFrameTop.Size = new System.Drawing.Size(30, 24);
			this.btnGifFrameTop.TabIndex = 7;
			this.btnGifFrameTop.UseVisualStyleBackColor = true;
			this.btnGifFrameTop.Click += new System.EventHandler(this.btnGifFrameTop_Click);
			// 
			// btnGifFrameTail
			// 
			this.btnGifFrameTail.BackgroundImage = global::AssistCollector.Properties.Resources.Forward;
			this.btnGifFrameTail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnGifFrameTail.Location = new System.Drawing.Point(298, 116);
			this.btnGifFrameTail.Name = "btnGifFrameTail";
			this.btnGifFrameTail.Size = new System.Drawing.Size(30, 24);
			this.btnGifFrameTail.TabIndex = 13;
			this.btnGifFrameTail.UseVisualStyleBackColor = true;
			this.btnGifFrameTail.Click += new System.EventHandler(this.btnGifFrameTail_Click);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(93, 49);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(78, 10);
			this.label5.TabIndex = 4;
			this.label5.Text = "xx";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label12
			// 
			this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label12.Location = new System.Drawing.Point(501, 260);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(29, 18);
			this.label12.TabIndex = 27;
			this.label12.Text = "xxx";
			// 
			// label15
			// 
			this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label15.AutoSize = true;
			this.label15.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label15.Location = new System.Drawing.Point(501, 39);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(29, 18);
			this.label15.TabIndex = 22;
			this.label15.Text = "xxx";
			// 
			// label16
			// 
			this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label16.Location = new System.Drawing.Point(501, 88);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(29, 18);
			this.label16.TabIndex = 24;
			this.label16.Text = "xxx";
			// 
			// txtSize
			// 
			this.txtSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSize.Location = new System.Drawing.Point(502, 109);
			this.txtSize.Name = "txtSize";
			this.txtSize.ReadOnly = true;
			this.txtSize.Size = new System.Drawing.Size(320, 25);
			this.txtSize.TabIndex = 25;
			this.txtSize.Text = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.groupBox4);
			this.groupBox1.Controls.Add(this.btnGifBGColor);
			this.groupBox1.Controls.Add(this.label55);
			this.groupBox1.Location = new System.Drawing.Point(177, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(241, 100);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// WndGifAnimeCreator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 594);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.txtSize);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnGifFrameTail);
			this.Controls.Add(this.btnGifFrameTop);
			this.Controls.Add(this.txtGifFrameCount);
			this.Controls.Add(this.lbGifFrameCount);
			this.Controls.Add(this.btnApply2);
			this.Controls.Add(this.btnCreate);
			this.Controls.Add(this.btnModify);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.txtGifUpdateInterval);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnFileLeft);
			this.Controls.Add(this.txtFileCount);
			this.Controls.Add(this.lbFileCount);
			this.Controls.Add(this.btnFileRight);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnFile);
			this.Controls.Add(this.btnImage);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnDelFrame);
			this.Controls.Add(this.btnGifFrameRight);
			this.Controls.Add(this.btnGifFrameLeft);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.picAfter);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "WndGifAnimeCreator";
			this.ShowInTaskbar = false;
			this.Text = "WndGifAnimeCreator";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WndGifAnimeCreator_FormClosing);
			this.Load += new System.EventHandler(this.WndGifAnimeCreator_Load);
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picAfter)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnDelFrame;
		private System.Windows.Forms.Button btnGifFrameRight;
		private System.Windows.Forms.Button btnGifFrameLeft;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.PictureBox picAfter;
		private PreviewPanel previewPanel;
		private System.Windows.Forms.Button btnImage;
		private System.Windows.Forms.Button btnFile;
		private System.Windows.Forms.Button btnFileLeft;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFileCount;
		private System.Windows.Forms.Label lbFileCount;
		private System.Windows.Forms.Button btnFileRight;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtIntervalTime;
		private System.Windows.Forms.TextBox txtFromHour;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtToHour;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.Button btnGifBGColor;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.TextBox txtGifUpdateInterval;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Button btnApply2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtGifFrameCount;
		private System.Windows.Forms.Label lbGifFrameCount;
		private System.Windows.Forms.Button btnGifFrameTop;
		private System.Windows.Forms.Button btnGifFrameTail;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtFromSec;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtFromMin;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtToSec;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtToMin;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox txtSize;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
