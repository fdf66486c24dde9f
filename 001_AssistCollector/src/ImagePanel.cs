/*
 * A WinForms control that previews one image, or two images tiled side by side or stacked, in the
 * top pane of a split container, with a bottom strip for rotating, changing the layout, swapping
 * the order and zooming. LoadFile releases the previous bitmaps, loads the files, builds the shown
 * bitmap with makeBitmap, then sizes and centers it with initImagePosition. Track bar changes then
 * rescale the picture around centerPt, and dragging pans it within bounds. The control also
 * registers itself as an application message filter, so mouse moves over descendant windows near
 * the bottom edge can reveal the auto-hidden strip, which a timer hides again. A second timer,
 * restarted by each load, raises NotifyNextSlideShow when slide show is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Win32Wrapper;

namespace AssistCollector {
	public class ImagePanel : UserControl, IPreview, IMessageFilter {
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer spliter;
		private System.Windows.Forms.Button btnLeftTurn;
		private System.Windows.Forms.Button btnRightTurn;
		private System.Windows.Forms.Button btnReverse;
		private System.Windows.Forms.Button btnLayout;
		private System.Windows.Forms.TrackBar tBar;
		private System.Windows.Forms.PictureBox picBox;
		private System.Windows.Forms.Label lblZoom;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// The files currently shown; a non-null imgACFile2 means two-image mode, and its bitmap
		/// imgBmp2 is loaded lazily by makeBitmap.
		/// </summary>
		private ACFile imgACFile1, imgACFile2;
		private Bitmap imgBmp, imgBmp2;
		/// <summary>
		/// The composed or rotated bitmap that picBox shows when makeBitmap builds one; this
		/// control owns it and disposes it when it is replaced or in RemoveFile.
		/// </summary>
		private Bitmap tileBmp;
		private System.Windows.Forms.Timer controlPanelTimer;
		private System.Windows.Forms.Timer dispTimer;
		/// <summary>
		/// Center of picBox in Panel1 coordinates; setImagePosition scales around it and dragging
		/// moves it.
		/// </summary>
		private Point centerPt;
		/// <summary>
		/// picBox size set by initImagePosition, which the track bar treats as 100% zoom.
		/// </summary>
		private Size initImageSize;
		/// <summary>
		/// isDragMove becomes true once the pointer moves more than 5 pixels while held, and it
		/// stops the release from being forwarded as FileMouseMove.
		/// </summary>
		private bool isDownMouse, isDragMove;
		private Point prevMousePos;
		/// <summary>
		/// Quarter turns clockwise, 0 to 3, that makeBitmap applies; the turn buttons wrap it
		/// around that range.
		/// </summary>
		private int imageDirection;
		/// <summary>
		/// 0 draws two images side by side, 1 stacks them, and 2 shows only the first image.
		/// </summary>
		private int imageLayout;
		private bool imageReverse;
		/// <summary>
		/// 0 shows the natural size and allows wheel zoom, 1 fits the height, 2 fits the width, 3
		/// fits the whole image, refits on resize and disables dragging.
		/// </summary>
		private int stretchToFit;
		private int slideShowDispSec;
		private bool enabledSlideShow;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.spliter = new System.Windows.Forms.SplitContainer();
			this.picBox = new System.Windows.Forms.PictureBox();
			this.lblZoom = new System.Windows.Forms.Label();
			this.tBar = new System.Windows.Forms.TrackBar();
			this.btnReverse = new System.Windows.Forms.Button();
			this.btnLayout = new System.Windows.Forms.Button();
			this.btnRightTurn = new System.Windows.Forms.Button();
			this.btnLeftTurn = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.spliter)).BeginInit();
			this.spliter.Panel1.SuspendLayout();
			this.spliter.Panel2.SuspendLayout();
			this.spliter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tBar)).BeginInit();
			this.SuspendLayout();
			// 
			// spliter
			// 
			this.spliter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spliter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.spliter.IsSplitterFixed = true;
			this.spliter.Location = new System.Drawing.Point(0, 0);
			this.spliter.Name = "spliter";
			this.spliter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// spliter.Panel1
			// 
			this.spliter.Panel1.BackColor = System.Drawing.Color.Black;
			this.spliter.Panel1.Controls.Add(this.picBox);
			// 
			// spliter.Panel2
			// 
			this.spliter.Panel2.Controls.Add(this.lblZoom);
			this.spliter.Panel2.Controls.Add(this.tBar);
			this.spliter.Panel2.Controls.Add(this.btnReverse);
			this.spliter.Panel2.Controls.Add(this.btnLayout);
			this.spliter.Panel2.Controls.Add(this.btnRightTurn);
			this.spliter.Panel2.Controls.Add(this.btnLeftTurn);
			this.spliter.Size = new System.Drawing.Size(205, 206);
			this.spliter.SplitterDistance = 180;
			this.spliter.SplitterWidth = 1;
			this.spliter.TabIndex = 0;
			// 
			// picBox
			// 
			this.picBox.Location = new System.Drawing.Point(0, 55);
			this.picBox.Name = "picBox";
			this.picBox.Size = new System.Drawing.Size(205, 125);
			this.picBox.TabIndex = 0;
			this.picBox.TabStop = false;
			// 
			// lblZoom
			// 
			this.lblZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblZoom.Location = new System.Drawing.Point(133, 0);
			this.lblZoom.Name = "lblZoom";
			this.lblZoom.Size = new System.Drawing.Size(72, 23);
			this.lblZoom.TabIndex = 5;
			this.lblZoom.Text = "倍率：100%";
			this.lblZoom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tBar
			// 
			this.tBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tBar.LargeChange = 1;
			this.tBar.Location = new System.Drawing.Point(100, 0);
			this.tBar.Maximum = 100000;
			this.tBar.Name = "tBar";
			this.tBar.Size = new System.Drawing.Size(37, 45);
			this.tBar.TabIndex = 4;
			this.tBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tBar.ValueChanged += new System.EventHandler(this.tBar_ValueChanged);
			this.tBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tBar_MouseDown);
			// 
			// btnReverse
			// 
			this.btnReverse.BackgroundImage = global::AssistCollector.Properties.Resources.TileReverse;
			this.btnReverse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnReverse.Location = new System.Drawing.Point(75, 0);
			this.btnReverse.Name = "btnReverse";
			this.btnReverse.Size = new System.Drawing.Size(26, 26);
			this.btnReverse.TabIndex = 3;
			this.btnReverse.UseVisualStyleBackColor = true;
			this.btnReverse.Click += new System.EventHandler(this.btnReverse_Click);
			// 
			// btnLayout
			// 
			this.btnLayout.BackgroundImage = global::AssistCollector.Properties.Resources.TileDisplay1;
			this.btnLayout.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnLayout.Location = new System.Drawing.Point(50, 0);
			this.btnLayout.Name = "btnLayout";
			this.btnLayout.Size = new System.Drawing.Size(26, 26);
			this.btnLayout.TabIndex = 2;
			this.btnLayout.UseVisualStyleBackColor = true;
			this.btnLayout.Click += new System.EventHandler(this.btnLayout_Click);
			// 
			// btnRightTurn
			// 
			this.btnRightTurn.BackgroundImage = global::AssistCollector.Properties.Resources.RightTune;
			this.btnRightTurn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnRightTurn.Location = new System.Drawing.Point(25, 0);
			this.btnRightTurn.Name = "btnRightTurn";
			this.btnRightTurn.Size = new System.Drawing.Size(26, 26);
			this.btnRightTurn.TabIndex = 1;
			this.btnRightTurn.UseVisualStyleBackColor = true;
			this.btnRightTurn.Click += new System.EventHandler(this.btnRightTurn_Click);
			// 
			// btnLeftTurn
			// 
			this.btnLeftTurn.BackgroundImage = global::AssistCollector.Properties.Resources.LeftTune;
			this.btnLeftTurn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnLeftTurn.Location = new System.Drawing.Point(0, 0);
			this.btnLeftTurn.Name = "btnLeftTurn";
			this.btnLeftTurn.Size = new System.Drawing.Size(26, 26);
			this.btnLeftTurn.TabIndex = 0;
			this.btnLeftTurn.UseVisualStyleBackColor = true;
			this.btnLeftTurn.Click += new System.EventHandler(this.btnLeftTurn_Click);
			// 
			// ImagePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.spliter);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Name = "ImagePanel";
			this.Size = new System.Drawing.Size(205, 206);
			this.Load += new System.EventHandler(this.ImagePanel_Load);
			this.spliter.Panel1.ResumeLayout(false);
			this.spliter.Panel2.ResumeLayout(false);
			this.spliter.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spliter)).EndInit();
			this.spliter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tBar)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The setter only stores the value; it takes effect the next time makeBitmap runs, for
		/// example on LoadFile.
		/// </summary>
		public int ImageDirection {
			get { return imageDirection; }
			set { imageDirection = value; }
		}
		public event EventHandler ImageLayoutChanged = null;
		public int ImageLayout {
			get { return imageLayout; }
			set { imageLayout = value; }
		}
		public bool ImageReverse {
			get { return imageReverse; }
			set { imageReverse = value; }
		}
		/// <summary>
		/// Unlike the other setters, this one refits the picture at once and resets the zoom to
		/// 100%.
		/// </summary>
		public int StretchToFit {
			get { return stretchToFit; }
			set {
				this.stretchToFit = value;
				initImagePosition();
			}
		}
		public bool EnabledSlideShow {
			get { return enabledSlideShow; }
			set { enabledSlideShow = value; }
		}
		public int SlideShowDispSec {
			get { return slideShowDispSec; }
			set { slideShowDispSec = value; }
		}
		private bool isThumbPreview = false;
		public bool IsThumbPreview {
			get { return isThumbPreview; }
			set { isThumbPreview = value; }
		}

		public event EventHandler MouseEnter = null;
		public event EventHandler MouseLeave = null;
		public event MouseEventHandler FileMouseMove = null;
		public event EventHandler NotifyNextSlideShow = null;

		/// <summary>
		/// Panel1 also forwards enter, leave and up events, so they fire over the black margin
		/// around a small picture as well as over picBox itself.
		/// </summary>
		public ImagePanel() {
			InitializeComponent();
			if (DesignMode) return;

			controlPanelTimer = new System.Windows.Forms.Timer();
			controlPanelTimer.Tick += new EventHandler(controlPanelTimer_Tick);
			controlPanelTimer.Interval = 3000;

			this.dispTimer = new System.Windows.Forms.Timer();
			this.dispTimer.Tick += new EventHandler(dispTimer_Tick);

			toolTip.SetToolTip(btnLeftTurn, ResMgr.Msgs.M02114);
			toolTip.SetToolTip(btnRightTurn, ResMgr.Msgs.M02115);
			toolTip.SetToolTip(btnLayout, ResMgr.Msgs.M02116);
			toolTip.SetToolTip(btnReverse, ResMgr.Msgs.M02117);

			this.picBox.MouseWheel += new MouseEventHandler(picBox_MouseWheel);
			this.picBox.MouseDown += new MouseEventHandler(picBox_MouseDown);
			this.picBox.MouseUp += new MouseEventHandler(picBox_MouseUp);
			this.picBox.MouseEnter += new EventHandler(picBox_MouseEnter);
			this.picBox.MouseMove += new MouseEventHandler(picBox_MouseMove);
			this.picBox.MouseLeave += new EventHandler(picBox_MouseLeave);

			this.spliter.Panel1.MouseEnter += new EventHandler(picBox_MouseEnter);
			this.spliter.Panel1.MouseLeave += new EventHandler(picBox_MouseLeave);
			this.spliter.Panel1.MouseUp += new MouseEventHandler(picBox_MouseUp);
			this.spliter.Panel1.Resize += new EventHandler(Panel1_Resize);
		}

		/// <summary>
		/// One-shot: the timer stops itself, so each LoadFile asks for at most one next slide.
		/// </summary>
		private void dispTimer_Tick(object sender, EventArgs e) {
			this.dispTimer.Stop();

			if (this.enabledSlideShow) {
				ResMgr.UIInvoke(() => {
					this.NotifyNextSlideShow(this, new EventArgs());
				});
			}
		}

		/// <summary>
		/// Only fit-whole mode depends on the panel size; the other modes keep their size and
		/// position on resize.
		/// </summary>
		private void Panel1_Resize(object sender, EventArgs e) {
			if (3 == this.stretchToFit) {
				initImagePosition();
			}
		}

		/// <summary>
		/// Screen coordinates are stored because picBox moves while dragging, which would shift its
		/// own client coordinates under the pointer.
		/// </summary>
		private void picBox_MouseDown(object sender, MouseEventArgs e) {
			this.isDragMove = false;
			if (this.stretchToFit != 3) {
				this.isDownMouse = true;
				this.prevMousePos = this.picBox.PointToScreen(e.Location);
			}
		}

		/// <summary>
		/// Pans picBox with clamping. A picture smaller than the panel stays fully inside it. A
		/// larger picture must keep covering the panel: with a panel 200 wide and a picture 300
		/// wide, nx is limited to -100..0. prevMousePos moves only after a step beyond the 5-pixel
		/// threshold, so small jitters add up until they pass it.
		/// </summary>
		private void picBox_MouseMove(object sender, MouseEventArgs e) {
			if (this.isDownMouse) {
				Point mPt = this.picBox.PointToScreen(e.Location);
				if (Math.Abs(mPt.X - this.prevMousePos.X) > 5 || Math.Abs(mPt.Y - this.prevMousePos.Y) > 5) {
					this.isDragMove = true;
					int nx = this.picBox.Left + mPt.X - this.prevMousePos.X;
					int ny = this.picBox.Top + mPt.Y - this.prevMousePos.Y;
					if (this.picBox.Width <= this.spliter.Panel1.Width) {
						if (nx < 0) {
							nx = 0;
						} else if (nx + this.picBox.Width > this.spliter.Panel1.Width) {
							nx = this.spliter.Panel1.Width - this.picBox.Width;
						}
					} else {
						if (nx > 0) {
							nx = 0;
						} else if (nx + this.picBox.Width < this.spliter.Panel1.Width) {
							nx = this.spliter.Panel1.Width - this.picBox.Width;
						}
					}
					if (this.picBox.Height <= this.spliter.Panel1.Height) {
						if (ny < 0) {
							ny = 0;
						} else if (ny + this.picBox.Height > this.spliter.Panel1.Height) {
							ny = this.spliter.Panel1.Height - this.picBox.Height;
						}
					} else {
						if (ny > 0) {
							ny = 0;
						} else if (ny + this.picBox.Height < this.spliter.Panel1.Height) {
							ny = this.spliter.Panel1.Height - this.picBox.Height;
						}
					}
					this.picBox.Left = nx;
					this.picBox.Top = ny;
					this.centerPt = new Point(this.picBox.Width / 2 + this.picBox.Left, this.picBox.Height / 2 + this.picBox.Top);
					this.prevMousePos = mPt;
				}
			}
		}

		/// <summary>
		/// A click without a drag is forwarded through FileMouseMove with the original sender and
		/// arguments.
		/// </summary>
		private void picBox_MouseUp(object sender, MouseEventArgs e) {
			this.isDownMouse = false;
			if (!this.isDragMove && this.FileMouseMove != null) {
				this.FileMouseMove(sender, e);
			}
		}

		/// <summary>
		/// Wheel zoom only in mode 0. A standard notch of 120 moves the track bar 40 units, clamped
		/// to the -900..900 range set in ImagePanel_Load. A zero c changes nothing.
		/// </summary>
		private void picBox_MouseWheel(object sender, MouseEventArgs e) {
			if (this.stretchToFit == 0) {
				int c = e.Delta / 3;
				int p = this.tBar.Value + c;
				if (0 < c) {
					if (p < this.tBar.Maximum) {
						this.tBar.Value = p;
					} else {
						this.tBar.Value = this.tBar.Maximum;
					}
				} else if (0 > c) {
					if (p > this.tBar.Minimum) {
						this.tBar.Value = p;
					} else {
						this.tBar.Value = this.tBar.Minimum;
					}
				}
			}
		}

		private void picBox_MouseEnter(object sender, EventArgs e) {
			if (this.MouseEnter != null) {
				this.MouseEnter(this.picBox, e);
			}
		}

		private void picBox_MouseLeave(object sender, EventArgs e) {
			if (this.MouseLeave != null) {
				this.MouseLeave(this.picBox, e);
			}
		}

		private void controlPanelTimer_Tick(object sender, EventArgs e) {
			controlPanelTimer.Stop();
			this.setBottomControlPanelVisible(false);
		}

		/// <summary>
		/// The designer's track range of 0..100000 is replaced here by the symmetric range that the
		/// zoom mapping and tBar_MouseDown rely on.
		/// </summary>
		private void ImagePanel_Load(object sender, EventArgs e) {
			if (DesignMode) return;
			AddMessageFilter();
			this.tBar.Maximum = 900;
			this.tBar.Minimum = -900;

			this.setBottomControlPanelVisible(!ResMgr.Params.PreviewBottomPanelAutoHide);
		}

		/// <summary>
		/// The button icons show the current layout, and the swap icon differs when only one image
		/// is shown.
		/// </summary>
		private void setControls() {
			switch (this.imageLayout) {
			case 0:
				this.btnLayout.BackgroundImage = Properties.Resources.TileDisplay1;
				this.btnReverse.BackgroundImage = Properties.Resources.TileReverse;
				break;
			case 1:
				this.btnLayout.BackgroundImage = Properties.Resources.TileDisplay3;
				this.btnReverse.BackgroundImage = Properties.Resources.TileReverse;
				break;
			case 2:
				this.btnLayout.BackgroundImage = Properties.Resources.TileDisplay2;
				this.btnReverse.BackgroundImage = Properties.Resources.TileReverse2;
				break;
			}
		}

		/// <summary>
		/// Disposing the bitmap that was read from the file releases the file lock that GDI+ holds,
		/// so only the in-memory copy stays alive. Subclasses may override the loading.
		/// </summary>
		protected virtual Bitmap innerLoad(ACFile acFile) {
			// A 32-bit copy: libgdiplus frees a 24-bit bitmap twice when it is rotated after
			// being drawn.
			using (Bitmap bmp = new Bitmap(acFile.FullPath)) {
				return new Bitmap(bmp);
			}
		}

		/// <summary>
		/// Hook for subclasses, called by RemoveFile after the bitmaps are released.
		/// </summary>
		protected virtual void imageDispose() { }

		/// <summary>
		/// Sizes picBox for the current stretchToFit mode, then centers it: a dimension smaller
		/// than the panel gets a positive margin, a larger one a negative offset. In mode 3, with a
		/// panel of 200x150 and a bitmap of 400x200: w=500, h=750, z=500, so picBox becomes 200x100
		/// with Left 0 and Top 25. The scale is in thousandths to stay in integers.
		/// </summary>
		private void initImagePosition() {
			Bitmap bmp = (Bitmap)this.picBox.Image;
			if (null != bmp) {
				this.picBox.Visible = true;
				switch (this.stretchToFit) {
				case 0:
					this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;
					this.picBox.Width = bmp.Width;
					this.picBox.Height = bmp.Height;
					break;
				case 1:
					this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;
					this.picBox.Width = (bmp.Width * this.spliter.Panel1.Height) / bmp.Height;
					this.picBox.Height = this.spliter.Panel1.Height;
					break;
				case 2:
					this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;
					this.picBox.Width = this.spliter.Panel1.Width;
					this.picBox.Height = (bmp.Height * this.spliter.Panel1.Width) / bmp.Width;
					break;
				case 3:
					this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;
					int w = this.spliter.Panel1.Width * 1000 / bmp.Width;
					int h = this.spliter.Panel1.Height * 1000 / bmp.Height;
					int z = w < h ? w : h;
					this.picBox.Width = bmp.Width * z / 1000;
					this.picBox.Height = bmp.Height * z / 1000;
					break;
				}
				if (this.picBox.Width < this.spliter.Panel1.Width) {
					this.picBox.Left = (this.spliter.Panel1.Width - this.picBox.Width) / 2;
				} else {
					this.picBox.Left = -((this.picBox.Width - this.spliter.Panel1.Width) / 2);
				}
				if (this.picBox.Height < this.spliter.Panel1.Height) {
					this.picBox.Top = (this.spliter.Panel1.Height - this.picBox.Height) / 2;
				} else {
					this.picBox.Top = -((this.picBox.Height - this.spliter.Panel1.Height) / 2);
				}
				this.centerPt = new Point(this.picBox.Width / 2 + this.picBox.Left, this.picBox.Height / 2 + this.picBox.Top);
				this.initImageSize = this.picBox.Size;
			} else {
				this.picBox.Visible = false;
			}
			// The handler is detached so that resetting the value does not rescale through
			// setImagePosition; the label is then set to 100% by hand.
			this.tBar.ValueChanged -= new EventHandler(tBar_ValueChanged);
			this.tBar.Value = 0;
			this.tBar.ValueChanged += new EventHandler(tBar_ValueChanged);
			this.lblZoom.Text = string.Format(ResMgr.Msgs.M02113, "100");
		}

		/// <summary>
		/// Maps the track value to a zoom factor: positive values give 1+v/500, so 900 gives 280%;
		/// negative values give (1000+v)/1000, so -900 gives 10%. The width scales initImageSize,
		/// the height follows the bitmap's aspect ratio, and the box stays centered on centerPt.
		/// </summary>
		private void setImagePosition() {
			double zoom = 1;
			double bVal = tBar.Value;
			if (0 <= bVal) {
				zoom = 1 + (bVal / 500);
			} else {
				zoom = (1000 + bVal) / 1000;
			}
			this.lblZoom.Text = string.Format(ResMgr.Msgs.M02113, (int)(zoom * 100));
			Bitmap bmp = (Bitmap)this.picBox.Image;
			if (null != bmp) {
				this.spliter.Panel1.SuspendLayout();
				this.picBox.SuspendLayout();
				double w = this.initImageSize.Width * zoom;
				double h = bmp.Height * w / bmp.Width;
				this.picBox.Left = (int)Math.Round(this.centerPt.X - w / 2);
				this.picBox.Width = (int)Math.Round(w);
				this.picBox.Top = (int)Math.Round(this.centerPt.Y - h / 2);
				this.picBox.Height = (int)Math.Round(h);
				this.picBox.ResumeLayout();
				this.spliter.Panel1.ResumeLayout();
			}
		}

		/// <summary>
		/// picBox drops its image before the bitmaps are disposed, so it never paints a disposed
		/// bitmap. Both timers stop so no hide or slide event fires for the old files.
		/// </summary>
		public void RemoveFile() {
			this.controlPanelTimer.Stop();
			this.dispTimer.Stop();

			this.picBox.Image = null;
			if (null != this.imgBmp) {
				this.imgBmp.Dispose();
				this.imgBmp = null;
			}
			if (null != imgBmp2) {
				this.imgBmp2.Dispose();
				this.imgBmp2 = null;
			}
			if (null != this.tileBmp) {
				this.tileBmp.Dispose();
				this.tileBmp = null;
			}
			imageDispose();
			this.imgACFile1 = null;
			this.imgACFile2 = null;
		}

		/// <summary>
		/// RemoveFile must run first, because makeBitmap reuses imgBmp2 and tileBmp when they are
		/// not null. Whatever setting tBar.Value does, initImagePosition afterwards recomputes the
		/// size and resets the zoom. With a null acFile1 the picture stays hidden, but the slide
		/// timer still starts.
		/// </summary>
		public void LoadFile(ACFile acFile1, ACFile acFile2) {
			RemoveFile();
			this.imgACFile1 = acFile1;
			this.imgACFile2 = acFile2;
			if (null != acFile1) {
				this.imgBmp = innerLoad(acFile1);
				this.picBox.Image = this.makeBitmap();
				this.tBar.Value = 0;
				initImagePosition();
			}
			setControls();
			dispTimer.Interval = slideShowDispSec * 1000;
			dispTimer.Start();
		}

		/// <summary>
		/// Returns a copy that the caller owns, including the current tiling and rotation.
		/// </summary>
		public Bitmap GetCurrentBitmap() {
			return new Bitmap(picBox.Image);
		}

		/// <summary>
		/// In two-image mode the image with the smaller height (layout 0) or width (layout 1) is
		/// scaled to match the other one. For layout 0 with imgBmp 400x300 and imgBmp2 200x100:
		/// 300&gt;100, so appendSize is 400x300, otherSize is 600x300, and the canvas is 1000x300.
		/// imageReverse swaps only the drawing order and the sizes. Rotation then runs in place on
		/// the result.
		/// </summary>
		private Bitmap makeBitmap() {
			Bitmap ret = this.imgBmp;
			if (null != imgACFile2 && this.imageLayout != 2) {
				if (null == this.imgBmp2) {
					this.imgBmp2 = innerLoad(imgACFile2);
				}
				Size appendSize = new Size();
				Size otherSize = new Size();
				int w, h;
				if (this.imageLayout == 0) {
					if (this.imgBmp.Height > this.imgBmp2.Height) {
						appendSize = this.imgBmp.Size;
						otherSize.Height = this.imgBmp.Height;
						otherSize.Width = this.imgBmp2.Width * this.imgBmp.Height / this.imgBmp2.Height;
					} else {
						otherSize = this.imgBmp2.Size;
						appendSize.Height = this.imgBmp2.Height;
						appendSize.Width = this.imgBmp.Width * this.imgBmp2.Height / this.imgBmp.Height;
					}
					w = appendSize.Width + otherSize.Width;
					h = appendSize.Height;
				} else {
					if (this.imgBmp.Width > this.imgBmp2.Width) {
						appendSize = this.imgBmp.Size;
						otherSize.Width = this.imgBmp.Width;
						otherSize.Height = this.imgBmp2.Height * this.imgBmp.Width / this.imgBmp2.Width;
					} else {
						otherSize = this.imgBmp2.Size;
						appendSize.Width = this.imgBmp2.Width;
						appendSize.Height = this.imgBmp.Height * this.imgBmp2.Width / this.imgBmp.Width;
					}
					w = appendSize.Width;
					h = appendSize.Height + otherSize.Height;
				}
				if (null != this.tileBmp) {
					this.tileBmp.Dispose();
				}
				// The scaled copy of imgBmp is painted over by the black fill at once, so the
				// tiles are drawn on a black background.
				this.tileBmp = new Bitmap(this.imgBmp, w, h);
				using (Graphics g = Graphics.FromImage(this.tileBmp)) {
					g.FillRectangle(Brushes.Black, 0, 0, this.tileBmp.Width, this.tileBmp.Height);
					Bitmap sorceBmp = this.imgBmp, otherBmp = this.imgBmp2;
					Size sorceSize = appendSize, otherSize2 = otherSize;
					if (this.imageReverse) {
						sorceBmp = this.imgBmp2;
						otherBmp = this.imgBmp;
						sorceSize = otherSize;
						otherSize2 = appendSize;
					}
					if (this.imageLayout == 0) {
						g.DrawImage(sorceBmp, 0, 0, sorceSize.Width, sorceSize.Height);
						g.DrawImage(otherBmp, sorceSize.Width, 0, otherSize2.Width, otherSize2.Height);
					} else {
						g.DrawImage(sorceBmp, 0, 0, sorceSize.Width, sorceSize.Height);
						g.DrawImage(otherBmp, 0, sorceSize.Height, otherSize2.Width, otherSize2.Height);
					}
				}
				ret = this.tileBmp;
			}
			// RotateFlip works in place; a single image is copied first so imgBmp keeps its
			// original orientation.
			if (null != ret && ret == this.imgBmp) {
				if (null != this.tileBmp) {
					this.tileBmp.Dispose();
				}
				this.tileBmp = new Bitmap(this.imgBmp);
				ret = this.tileBmp;
			}
			switch (this.imageDirection) {
			case 1:
				ret.RotateFlip(RotateFlipType.Rotate90FlipNone);
				break;
			case 2:
				ret.RotateFlip(RotateFlipType.Rotate180FlipNone);
				break;
			case 3:
				ret.RotateFlip(RotateFlipType.Rotate270FlipNone);
				break;
			}
			return ret;
		}

		private void tBar_ValueChanged(object sender, EventArgs e) {
			this.setImagePosition();
		}

		/// <summary>
		/// Jumps the track bar to the clicked point rather than stepping. The channel is narrowed
		/// by half the thumb width at each end, so the thumb center maps onto the range ends. The
		/// formula gives Minimum at the left end only because Minimum equals -Maximum; at the
		/// middle, 1800*0.5-900 gives 0.
		/// </summary>
		private void tBar_MouseDown(object sender, MouseEventArgs e) {
			IntPtr pRect = IntPtr.Zero;
			try {
				// Unmanaged buffer for the RECT that both messages fill; it is freed in the
				// finally block.
				pRect = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(Win32.RECT)));
				Win32.RECT tChannel;
				Win32.SendMessage(this.tBar.Handle, (int)Win32.TBM_GETCHANNELRECT, IntPtr.Zero, pRect);
				tChannel = (Win32.RECT)System.Runtime.InteropServices.Marshal.PtrToStructure(pRect, typeof(Win32.RECT));
				Win32.SendMessage(this.tBar.Handle, (int)Win32.TBM_GETTHUMBRECT, IntPtr.Zero, pRect);
				Win32.RECT tBar = (Win32.RECT)System.Runtime.InteropServices.Marshal.PtrToStructure(pRect, typeof(Win32.RECT));
				int t = (tBar.right - tBar.left) / 2;
				tChannel.left += t;
				tChannel.right -= t;
				int w = tChannel.right - tChannel.left;
				int h = tChannel.bottom - tChannel.top;
				if (0 < w && 0 < h) {
					if (e.X < tChannel.left) {
						this.tBar.Value = this.tBar.Minimum;
					} else if (e.X > tChannel.right) {
						this.tBar.Value = this.tBar.Maximum;
					} else {
						this.tBar.Value = (this.tBar.Maximum - this.tBar.Minimum) * (e.X - tChannel.left) / w - this.tBar.Maximum;
					}
				}
			} finally {
				if (IntPtr.Zero != pRect) {
					System.Runtime.InteropServices.Marshal.FreeHGlobal(pRect);
				}
			}
		}

		/// <summary>
		/// The bitmap already shown is rotated in place instead of rebuilt, which matches what
		/// makeBitmap would produce for the new direction. The saved direction is kept in
		/// ResMgr.Params, and the refit resets the zoom.
		/// </summary>
		private void btnLeftTurn_Click(object sender, EventArgs e) {
			this.imageDirection--;
			if (this.imageDirection < 0) {
				this.imageDirection = 3;
			}
			ResMgr.Params.PreviewImageDirection = this.imageDirection;
			Bitmap bmp = (Bitmap)this.picBox.Image;
			if (null != bmp) {
				bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
				// Reassigning the image makes picBox pick up the swapped width and height.
				this.picBox.Image = bmp;
			}
			initImagePosition();
		}

		private void btnRightTurn_Click(object sender, EventArgs e) {
			this.imageDirection++;
			if (this.imageDirection > 3) {
				this.imageDirection = 0;
			}
			ResMgr.Params.PreviewImageDirection = this.imageDirection;
			Bitmap bmp = (Bitmap)this.picBox.Image;
			if (null != bmp) {
				bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
				this.picBox.Image = bmp;
			}
			initImagePosition();
		}

		/// <summary>
		/// Cycles the layout 0, 1, 2, 0. The bitmap is rebuilt only when a second file exists,
		/// because a single image looks the same in every layout.
		/// </summary>
		private void btnLayout_Click(object sender, EventArgs e) {
			this.imageLayout++;
			if (this.imageLayout > 2) {
				this.imageLayout = 0;
			}
			ResMgr.Params.PreviewImageLayout = this.imageLayout;
			this.setControls();

			if (null != this.imgACFile2) {
				this.picBox.Image = this.makeBitmap();
			}
			initImagePosition();
			if (null != this.ImageLayoutChanged) {
				this.ImageLayoutChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Swapping the order changes the picture only when two files are shown.
		/// </summary>
		private void btnReverse_Click(object sender, EventArgs e) {
			this.imageReverse = !this.imageReverse;
			ResMgr.Params.PreviewImageReverse = this.imageReverse;
			if (null != this.imgACFile2) {
				this.picBox.Image = this.makeBitmap();
			}
			initImagePosition();
		}

		private void AddMessageFilter() {
			Application.AddMessageFilter(this);
		}

		private void RemoveMessageFilter() {
			Application.RemoveMessageFilter(this);
		}

		/// <summary>
		/// Returns false, so every message is still delivered normally; this control only observes
		/// mouse moves and leaves aimed at other windows.
		/// </summary>
		public bool PreFilterMessage(ref Message m) {
			if (!IsDisposed) {
				if (!m.HWnd.Equals(Handle)) {
					switch (m.Msg) {
					case Win32.WM_MOUSEMOVE:
					case Win32.WM_MOUSELEAVE:
						throwChildFormMessage(ref m);
						break;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Walks up the parent chain of the target window and acts only if this control is one of
		/// its ancestors. The LParam words are coordinates in the child window's client area.
		/// </summary>
		private void throwChildFormMessage(ref Message m) {
			IntPtr ptr = m.HWnd;
			do {
				ptr = Win32.GetParent(ptr);
				if (ptr == Handle) {
					switch (m.Msg) {
					case Win32.WM_MOUSEMOVE:
						MoviePrayer_MouseMove(Control.FromChildHandle(m.HWnd), Win32.LOWORD(m.LParam), Win32.HIWORD(m.LParam));
						break;
					case Win32.WM_MOUSELEAVE:
						MoviePrayer_MouseLeave();
						break;
					}
					break;
				}
			} while (ptr != IntPtr.Zero);
		}

		private void MoviePrayer_MouseLeave() {
			if (ResMgr.Params.PreviewBottomPanelAutoHide) {
				controlPanelTimer.Start();
			}
		}

		/// <summary>
		/// Within 28 pixels of the bottom edge, and while the left button is not held, the strip is
		/// shown if it is collapsed; otherwise the pending hide is cancelled.
		/// </summary>
		private void MoviePrayer_MouseMove(Control control, int x, int y) {
			if (control == null) return;
			Point p = this.PointToClient(control.PointToScreen(new Point(x, y)));
			if (p.Y > this.Height - 28 && (Control.MouseButtons & MouseButtons.Left) != MouseButtons.Left) {
				if (spliter.Panel2Collapsed) {
					this.setBottomControlPanelVisible(true);
				} else {
					controlPanelTimer.Stop();
				}
			}
		}

		/// <summary>
		/// A thumbnail preview keeps the strip collapsed, whatever visible is.
		/// </summary>
		private void setBottomControlPanelVisible(bool visible) {
			if (isThumbPreview) {
				this.spliter.Panel2Collapsed = true;
			} else {
				this.spliter.Panel2Collapsed = !visible;
			}
		}
	}
}
