/*
 * Shows the files inside an archive, one at a time or two side by side, in an abstract WinForms
 * control whose subclasses each supply the IArchiver. LoadFile resets state, stores the archive
 * and starts a 500 ms timer; its tick extracts the entries into an ACFileList and shows the first.
 * The buttons and PreviewPanel events then move curIndex through that list, and running past
 * either end raises FileMouseMove so the host can move on. An application-wide message filter
 * watches mouse moves over child windows to reveal the bottom button strip, and a 3 s timer hides
 * it again. RemoveFile stops both timers, clears the state and deletes the extracted files unless
 * CreateArchiveWindow ran after the last extraction.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using WeifenLuo.WinFormsUI.Docking;
using Win32Wrapper;

namespace AssistCollector
{
	public abstract class ArchivePanel : UserControl, IPreview, IMessageFilter
    {
        /// <summary>
        /// The archive being previewed; while it is null, setControls returns at once and leaves
        /// the labels as they are.
        /// </summary>
        private ACFile arcACFile;      
        /// <summary>
        /// One-shot timer: LoadFile starts it and its tick stops it before extracting, so
        /// extraction runs once per LoadFile.
        /// </summary>
        private Timer delayStartTimer;	
        private Timer controlPanelTimer;        	
		//
		//	Archive
		//
		protected IArchiver archiver;
        /// <summary>
        /// Set true by each extraction and false by CreateArchiveWindow; RemoveFile calls
        /// archiver.DeleteFiles only while it is true.
        /// </summary>
        private bool fileDelete;
        //
        private ACFileList acFileList;
        /// <summary>
        /// curACFile is the file at curIndex, and nextACFile is its tile partner shown beside it,
        /// or null; the forward step size depends on this pair.
        /// </summary>
        private ACFile curACFile, nextACFile;                
        /// <summary>
        /// RemoveFile sets this to -1, which together with the null list makes every navigation
        /// handler fall through to the host events.
        /// </summary>
        private int curIndex;
        //
        //	Controls
        //
        private System.ComponentModel.IContainer components;
        private SplitContainer spliter;
        private Button btnBack;
        private Button btnTop;
        private Button btnFoward;
        private Label lblFileNum;
        private Label lblFileName;
        private Button btnTail;
        private PreviewPanel previewPanel;
        
		//
		//	Move Events
		//
		public event MouseEventHandler FileMouseMove;
		//
		//	SlideShow Events
		//
        public event EventHandler NotifyNextSlideShow;
		//
		//	MouseEnterLeave events
		//
		public new event EventHandler MouseEnter;
		public new event EventHandler MouseLeave;


        /// <summary>
        /// Called from the base constructor, so an override runs before any subclass constructor
        /// body and cannot rely on subclass state.
        /// </summary>
        protected abstract IArchiver createArchive();
                
        #region プロパティ

        /// <summary>
        /// This and the properties below pass straight through to previewPanel; this class keeps no
        /// copy of the values.
        /// </summary>
        public int StretchToFit
        {
            get
            {
                return previewPanel.StretchToFit;
            }
            set
            {
                previewPanel.StretchToFit = value;
            }
        }
        public int ImageDirection
        {
            get
            {
                return previewPanel.ImageDirection;
            }
            set
            {
                previewPanel.ImageDirection = value;
            }
        }
        public int ImageLayout
        {
            get
            {
                return previewPanel.ImageLayout;
            }
            set
            {
                previewPanel.ImageLayout = value;
            }
        }
        public bool ImageReverse
        {
            get
            {
                return previewPanel.ImageReverse;
            }
            set
            {
                previewPanel.ImageReverse = value;
            }
        }

        public bool PlayerRepeat
        {
            get
            {
                return previewPanel.PlayerRepeat;
            }
            set
            {
                previewPanel.PlayerRepeat = value;
            }
        }
        public bool PlayerMute
        {
            get
            {
                return previewPanel.PlayerMute;
            }
            set
            {
                previewPanel.PlayerMute = value;
            }
        }
        public int PlayerVolume
        {
            get
            {
                return previewPanel.PlayerVolume;
            }
            set
            {
                previewPanel.PlayerVolume = value;
            }
        }
        public int SwfVolume
        {
            get
            {
                return previewPanel.SwfVolume;
            }
            set
            {
                previewPanel.SwfVolume = value;
            }
        }

        public bool PreviewMouseMove
        {
            get
            {
                return previewPanel.PreviewMouseMove;
            }
            set
            {
                previewPanel.PreviewMouseMove = value;
            }
        }
        public int SlideShowDispSec
        {
            get
            {
                return previewPanel.SlideShowDispSec;
            }
            set
            {
                previewPanel.SlideShowDispSec = value;
            }
        }
        public int SlideShowPlayNum
        {
            get
            {
                return previewPanel.SlideShowPlayNum;
            }
            set
            {
                previewPanel.SlideShowPlayNum = value;
            }
        }
        public bool EnabledSlideShow
        {
            get
            {
                return previewPanel.EnabledSlideShow;
            }
            set
            {
                previewPanel.EnabledSlideShow = value;
            }
        }
        public bool IsThumbPreview
        {
            get
            {
                return previewPanel.IsThumbPreview;
            }
            set
            {
                previewPanel.IsThumbPreview = value;
            }
        }

        #endregion

        public System.Drawing.Bitmap GetCurrentBitmap()
        {
            return previewPanel.GetCurrentBitmap();
        }
                
        #region コンストラクタ


        public ArchivePanel()
        {
            InitializeComponent();
            
            delayStartTimer = new Timer();
			delayStartTimer.Tick += new EventHandler(delayStartTimer_Tick);
			// Extraction starts 500 ms after LoadFile, and a LoadFile within that time restarts
			// the wait.
			delayStartTimer.Interval = 500;
						
            controlPanelTimer = new Timer();
            controlPanelTimer.Tick += new EventHandler(controlPanelTimer_Tick);
            // The bottom strip hides 3 s after the mouse leaves, unless a move near the bottom
            // edge stops the timer first.
            controlPanelTimer.Interval = 3000;            
			//
			//	Archive
			//
            archiver = createArchive();
			//
            AddMessageFilter();
        }
       
		private void setControls()
		{
			if (arcACFile == null)
			{
				return;
			}
			
			if (acFileList == null || acFileList.Count == 0)
			{
				lblFileNum.Text = "--/--";
				lblFileName.Text = "-----";
				return;
			}
			
			//number of file
			lblFileNum.Text = String.Format("{0}/{1}", (curIndex + 1).ToString(), acFileList.Count.ToString());
			//FileName
			lblFileName.Text = curACFile.Name;
		}
        #endregion
			
		
		private void loadFile()
		{
            //Listを初期化
            acFileList = new ACFileList();

			//ファイル削除
			fileDelete = true;
            // Extracts synchronously on the UI thread; delayStartTimer_Tick shows a wait cursor
            // around this call.
            var fileInfos = archiver.Extract(arcACFile);
            foreach (FileInfo fileInfo in fileInfos)
			{
                // Each extracted file is wrapped as an ACFile and registered with ResMgr.ACFileMgr
                // before it is added to the list.
                var acFile = ResMgr.ACFileMgr.FileFactory.Create(fileInfo.FullName, fileInfo.Length, true);
                ResMgr.ACFileMgr.InterimAdd(acFile);
				acFileList.Add(acFile);
        	}
			// On an empty list, file1 stays null in display(0).
			display(0);
			//userControl 再設定
			setControls();
			//arcACFile.ArcExInfo
            if (!arcACFile.IsDone(8u))
			    arcACFile.SetArcExInfo(fileInfos.Count());
		}
		
		
		private void controlPanelTimer_Tick(object sender, EventArgs e)
		{
			controlPanelTimer.Stop();		
			setBottomControlPanelVisible(false);
		}

		
		//
		//	Event
		//
		private void AddMessageFilter()
		{
			Application.AddMessageFilter(this);
		}
		
		private void RemoveMessageFilter()
		{
			Application.RemoveMessageFilter(this);
		}
		
		/// <summary>
		/// Always returns false, so no message is consumed; it only looks at messages sent to
		/// windows other than this control's own.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (this.IsDisposed)
			{
				return false;
			}
			if (!m.HWnd.Equals(this.Handle))//DotNet Specification
			{
				switch(m.Msg)
	            {
					case (int)Win32.WM_MOUSEMOVE:
						throwChildFormMessage(ref m);			
						break;					
					case (int)Win32.WM_MOUSELEAVE:
	                    throwChildFormMessage(ref m);
	                    break;						
	            }				
			}
			return false;
		}
		
		/// <summary>
		/// Walks up the parent chain from the target window; if this control's handle is found, the
		/// message is handled, and otherwise the loop stops at the top (IntPtr.Zero) and nothing
		/// happens.
		/// </summary>
		private void throwChildFormMessage(ref Message m)
        {
	       // m.HWnd -> Control  Message発信
	       IntPtr hWndParent = m.HWnd;
	       do
	       {	           
	           hWndParent = Win32.GetParent(hWndParent);
	           if (hWndParent == this.Handle)//sensor window
	           {	               
	               switch(m.Msg)
		            {							
						case (int)Win32.WM_MOUSEMOVE:
							// LOWORD and HIWORD of LParam are coordinates in the child window's
							// client area; FromChildHandle can return null, which
							// MoviePrayer_MouseMove ignores.
							MoviePrayer_MouseMove(Control.FromChildHandle(m.HWnd), Win32.LOWORD(m.LParam), Win32.HIWORD(m.LParam));						
							break;						
						case (int)Win32.WM_MOUSELEAVE:
							MoviePrayer_MouseLeave();
		                    break;						
		            }			           
	               return;
	           }           
	       } while (hWndParent != IntPtr.Zero);
        }
        
		private void MoviePrayer_MouseLeave()
		{			
			if (ResMgr.Params.PreviewBottomPanelAutoHide)
			{
				// Hiding after a delay is done only when auto-hide is set; otherwise the strip
				// stays as it is.
				controlPanelTimer.Start();
			}
		}

		private void MoviePrayer_MouseMove(Control control, int x, int y)
		{			
			if (control == null)
			{
				return;
			}
			// Maps the child point into this control's client coordinates and reacts only in the
			// bottom 28 px, e.g. y above 178 when Height is 206.
			if (this.PointToClient(control.PointToScreen(new System.Drawing.Point(x, y))).Y > this.Height - 28)
			{				
				// A drag with the left button held does not reveal the strip.
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
				{					
					return;
				}				
				if (spliter.Panel2Collapsed == true)
				{
					setBottomControlPanelVisible(true);
				}
				else
				{
					// The strip is already visible, so a pending hide is cancelled.
					controlPanelTimer.Stop();
				}
			}
		}

		private void setBottomControlPanelVisible(Boolean visible)
		{
			// In thumbnail preview the strip is always shown, whatever is asked.
			if (previewPanel.IsThumbPreview == true)
			{
				spliter.Panel2Collapsed = false;
			}
			else
			{
				spliter.Panel2Collapsed = !visible;
			}
		}
		
		//
        //  Mouseleaveなどの通知処理
		//
		private void ArchivePanel_Load(object sender, EventArgs e)
		{
			// The handlers are wired in Load rather than in the constructor.
			previewPanel.ACMouseEnter += new EventHandler(previewPanel_ACMouseEnter);
			previewPanel.ACMouseLeave += new EventHandler(previewPanel_ACMouseLeave);
			previewPanel.FileMoveBack += new EventHandler(previewPanel_FileMoveBack);
			previewPanel.FileMoveForward += new EventHandler(previewPanel_FileMoveForward);
			previewPanel.NotifyNextSlideShow += new System.ComponentModel.CancelEventHandler(previewPanel_NotifyNextSlideShow);
		}

        private void previewPanel_NotifyNextSlideShow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The slideshow moves one file at a time; past the last file it hands the same
            // CancelEventArgs to the host.
            if (acFileList != null && 0 <= curIndex)
            {
                int index = 1;
                if (curIndex + index < acFileList.Count)
                {
                    display(curIndex + index);
                    return;
                }
                if (NotifyNextSlideShow != null)
                {
                    NotifyNextSlideShow(sender, e);
                }
            }
            else
            {
                if (NotifyNextSlideShow != null)
                {
                    NotifyNextSlideShow(sender, e);
                }
            }
        }
        
		private void previewPanel_FileMoveForward(object sender, EventArgs e)
		{
			if (acFileList != null && 0 <= curIndex)
			{
				int index = 1;
				
				// In any layout other than 2, a displayed pair counts as one step, e.g. curIndex 4
				// shown with 5 moves to 6.
				if (previewPanel.ImageLayout != 2)
				{
					if (canTileDisplay(curACFile, nextACFile))
					{
						index = 2;
					}
				}
				
				if (curIndex + index < acFileList.Count)
				{
					display(curIndex + index);
					return;
				}
				
		      	if (FileMouseMove != null)
		        {
		         	// At the end of the list, a synthetic right-button event tells the host to go
		         	// forward past this archive.
		         	FileMouseMove(sender, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
		         	return;
		        }
			}
			else
			{
				if (FileMouseMove != null)
		        {
		         	FileMouseMove(sender, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
		         	return;
		        }
			}
		}
		
		private void previewPanel_FileMoveBack(object sender, EventArgs e)
		{
			if (acFileList != null && 0 <= curIndex)
			{
				//TileDisplay
				if (previewPanel.ImageLayout != 2)
				{						
					// Goes back by a whole pair when the two previous files can tile, e.g.
					// curIndex 5 with files 3 and 4 tileable shows 3 and 4.
					if (curIndex - 2 >= 0)
					{
						ACFile file1 = acFileList[curIndex - 2];
						ACFile file2 = acFileList[curIndex - 1];
						
						if (canTileDisplay(file1, file2))
						{
							display(curIndex - 2);
							return;
						}
					}
					if (curIndex - 1 >= 0)
					{															
						//Next
						display(curIndex - 1, acFileList[curIndex - 1], null);
						return;
					}
				}
						
				if (curIndex - 1 >= 0)
				{					
					display(curIndex - 1);
					return;
				}
				if (FileMouseMove != null)
		        {
		         	// At the start of the list, a synthetic left-button event tells the host to go
		         	// back past this archive.
		         	FileMouseMove(sender, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		         	return;
		        }
			}
			else
			{
				if (FileMouseMove != null)
		        {
		         	FileMouseMove(sender, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		         	return;
		        }
			}
		}
		
		private void previewPanel_ACMouseLeave(object sender, EventArgs e)
		{						
			if (MouseLeave != null)
	        {
	         	MouseLeave(sender, e);
	        }
		}
		
		private void previewPanel_ACMouseEnter(object sender, EventArgs e)
		{					
			if (MouseEnter != null)
	        {
	         	MouseEnter(sender, e);
	        }
		}

        private void delayStartTimer_Tick(object sender, EventArgs e)
        {
            this.delayStartTimer.Stop();
            // Only the cursor changes; the UI thread stays blocked until loadFile returns.
            Cursor.Current = Cursors.WaitCursor;
            this.loadFile();
            Cursor.Current = Cursors.Default;
        }

        //				
        //  Method
        //			

		/// <summary>
		/// 画像表示
		/// </summary>
		/// <param name="index"></param>
		private void display(int index)
		{
			// Pairs the file at index with the next one when they can tile; an index outside the
			// list leaves both files null.
			ACFile file1 = null;
			ACFile file2 = null;
			
			if (0<= index && index < acFileList.Count)
			{
				file1 = acFileList[index];
				if (index + 1 <  acFileList.Count)
				{
					ACFile file3 = acFileList[index + 1];				
					
					if (canTileDisplay(file1, file3))
					{				
						file2 = file3;						
					}
				}                	
			}
			//
			if (curACFile!= null)
			{
		        // Showing the file already current is skipped, so pressing btnTop twice at index 0
		        // does not redraw.
		        if (curACFile.Equals(file1))
		        {
		         	return;
		        }
			}		       		        
			//
			display(index, file1, file2);
		}
		
		
		/// <summary>
		/// Stores the index and the pair before drawing, so setControls reads the new position.
		/// </summary>
		private void display(int index, ACFile acFile1, ACFile acFile2)
		{
			//
			curACFile = acFile1;
			nextACFile = acFile2;
			curIndex = index;
			//
			previewPanel.Display(acFile1, acFile2);
			//
			setControls();
		}
		
		private Boolean canTileDisplay(ACFile acFile1, ACFile acFile2)
		{
			if (acFile1 != null && acFile2 != null)
			{
				//tile表示可能か？
				if (acFile1.Type.Equals(acFile2.Type) && acFile1.CanTileDisplay && acFile2.CanTileDisplay)
				{
					return true;
				}
			}
			return false;
		}
		//
		//	Buttons
		//
		private void btnTop_Click(object sender, EventArgs e)
		{
			// The buttons do nothing until a list with entries exists; back and forward reuse the
			// PreviewPanel handlers.
			if (acFileList != null && 0 < acFileList.Count)
			{
				display(0);
			}
		}
		private void btnBack_Click(object sender, EventArgs e)
		{	
			if (acFileList != null && 0 < acFileList.Count)
			{
				previewPanel_FileMoveBack(sender, e);
			}
		}

		private void btnFoward_Click(object sender, EventArgs e)
		{			
			if (acFileList != null && 0 < acFileList.Count)
			{
				previewPanel_FileMoveForward(sender, e);
			}
		}

		private void btnTail_Click(object sender, EventArgs e)
		{			
			if (acFileList != null && 0 < acFileList.Count)
			{
				display(acFileList.Count - 1);
			}
		}
        
		#region Form フォーム画面用コード

		/// <summary>
		/// 領域を使用しているリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The filter is removed first, and PreFilterMessage also checks IsDisposed for
			// messages that arrive during teardown.
			RemoveMessageFilter();
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.spliter = new SplitContainer();
			this.previewPanel = new PreviewPanel();
			this.lblFileName = new Label();
			this.btnTail = new Button();
			this.lblFileNum = new Label();
			this.btnFoward = new Button();
			this.btnBack = new Button();
			this.btnTop = new Button();
			((System.ComponentModel.ISupportInitialize)(this.spliter)).BeginInit();
			this.spliter.Panel1.SuspendLayout();
			this.spliter.Panel2.SuspendLayout();
			this.spliter.SuspendLayout();
			this.SuspendLayout();
			//
			// spliter
			//
			this.spliter.Dock = DockStyle.Fill;
			this.spliter.FixedPanel = FixedPanel.Panel2;
			this.spliter.IsSplitterFixed = true;
			this.spliter.Location = new System.Drawing.Point(0, 0);
			this.spliter.Name = "spliter";
			this.spliter.Orientation = Orientation.Horizontal;
			this.spliter.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.spliter.Panel1.Controls.Add(this.previewPanel);
			this.spliter.Panel2.Controls.Add(this.lblFileName);
			this.spliter.Panel2.Controls.Add(this.btnTail);
			this.spliter.Panel2.Controls.Add(this.lblFileNum);
			this.spliter.Panel2.Controls.Add(this.btnFoward);
			this.spliter.Panel2.Controls.Add(this.btnBack);
			this.spliter.Panel2.Controls.Add(this.btnTop);
			this.spliter.Size = new System.Drawing.Size(205, 206);
			this.spliter.SplitterDistance = 180;
			this.spliter.SplitterWidth = 1;
			this.spliter.TabIndex = 0;
			//
			// previewPanel
			//
			this.previewPanel.Dock = DockStyle.Fill;
			this.previewPanel.ImageDirection = 0;
			this.previewPanel.ImageLayout = 0;
			this.previewPanel.ImageReverse = false;
			this.previewPanel.IsEnableControlPanel = false;
			this.previewPanel.Location = new System.Drawing.Point(0, 0);
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.PlayerMute = false;
			this.previewPanel.PlayerRepeat = false;
			this.previewPanel.PlayerVolume = 0;
			this.previewPanel.PreviewMouseMove = false;
			this.previewPanel.Size = new System.Drawing.Size(205, 180);
			this.previewPanel.StretchToFit = 0;
			this.previewPanel.SwfVolume = 0;
			this.previewPanel.TabIndex = 0;
			//
			// lblFileName
			//
			this.lblFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblFileName.Location = new System.Drawing.Point(150, 0);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(55, 26);
			this.lblFileName.TabIndex = 6;
			this.lblFileName.Text = "xxx.jpg";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// btnTail
			//
			this.btnTail.BackgroundImage = AssistCollector.Properties.Resources.Forward;
			this.btnTail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnTail.Location = new System.Drawing.Point(125, 0);
			this.btnTail.Name = "btnTail";
			this.btnTail.Size = new System.Drawing.Size(26, 26);
			this.btnTail.TabIndex = 5;
			this.btnTail.UseVisualStyleBackColor = true;
			this.btnTail.Click += new EventHandler(this.btnTail_Click);
			//
			// lblFileNum
			//
			this.lblFileNum.Location = new System.Drawing.Point(50, 0);
			this.lblFileNum.Name = "lblFileNum";
			this.lblFileNum.Size = new System.Drawing.Size(50, 26);
			this.lblFileNum.TabIndex = 4;
			this.lblFileNum.Text = "000/000";
			this.lblFileNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// btnFoward
			//
			this.btnFoward.BackgroundImage = AssistCollector.Properties.Resources.Right;
			this.btnFoward.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnFoward.Location = new System.Drawing.Point(100, 0);
			this.btnFoward.Name = "btnFoward";
			this.btnFoward.Size = new System.Drawing.Size(26, 26);
			this.btnFoward.TabIndex = 3;
			this.btnFoward.UseVisualStyleBackColor = true;
			this.btnFoward.Click += new EventHandler(this.btnFoward_Click);
			//
			// btnBack
			//
			this.btnBack.BackgroundImage = AssistCollector.Properties.Resources.Left;
			this.btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnBack.Location = new System.Drawing.Point(25, 0);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(26, 26);
			this.btnBack.TabIndex = 2;
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new EventHandler(this.btnBack_Click);
			//
			// btnTop
			//
			this.btnTop.BackgroundImage = AssistCollector.Properties.Resources.Rewind;
			this.btnTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnTop.Location = new System.Drawing.Point(0, 0);
			this.btnTop.Name = "btnTop";
			this.btnTop.Size = new System.Drawing.Size(26, 26);
			this.btnTop.TabIndex = 1;
			this.btnTop.UseVisualStyleBackColor = true;
			this.btnTop.Click += new EventHandler(this.btnTop_Click);
			//
			// ArchivePanel
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.spliter);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Name = "ArchivePanel";
			this.Size = new System.Drawing.Size(205, 206);
			this.Load += new EventHandler(this.ArchivePanel_Load);
			this.spliter.Panel1.ResumeLayout(false);
			this.spliter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spliter)).EndInit();
			this.spliter.ResumeLayout(false);
			this.ResumeLayout(false);
		}


        //
		//	Preview method
		//
        public void CreateArchiveWindow()
        {            
            // Clearing the flag stops RemoveFile from deleting the extracted files, which the new
            // window uses through the same list and archiver.FolderName.
            fileDelete = false;

            var p = ResMgr.MainForm.PointToScreen(new System.Drawing.Point(0, 0));
            int x = ResMgr.MainForm.Width / 2;
            int y = ResMgr.MainForm.Height / 2;
            // Half the main form's size, centred on it: for a 800x600 form at screen (100,50), the
            // window is 400x300 at (300,200).
            WndArcivePreview archiveWindow = ResMgr.WndMgr.CreateWndArcPrev(p.X + x / 2, p.Y + y / 2, x, y);
            archiveWindow.Text = arcACFile.Name;
            archiveWindow.ACFileList = acFileList;
            archiveWindow.FolderName = archiver.FolderName;              
        }

        public void RemoveFile()
        {
            // The timers stop before the state is reset, so a pending tick cannot extract into a
            // cleared panel.
            delayStartTimer.Stop();
            controlPanelTimer.Stop();
            
            previewPanel.PreviewClosing();
            
            if (fileDelete)
            {
                archiver.DeleteFiles();
            }

            arcACFile = null;
            acFileList = null;
            curIndex = -1;            
        }

		public void LoadFile(ACFile acFile1, ACFile acFile2)
		{
			// Any previous archive is released before the new one is stored; a null archive just
			// leaves the panel empty.
			RemoveFile();

			arcACFile = acFile1;
            if (arcACFile != null)
			{                
                delayStartTimer.Start();
            }
			setControls();
		}
		#endregion
	}

    public class ZipPanel : ArchivePanel
    {
        /// <summary>
        /// Each subclass differs only in the archiver it creates for the base constructor.
        /// </summary>
        protected override IArchiver createArchive()
        {
            return new ZipArchiver();
        }
    }
    public class CompPanel : ArchivePanel
    {        
        protected override IArchiver createArchive()
        {
            return new CompressArchiver();
        }
    }
    public class SusieArcPanel : ArchivePanel
    {        
        protected override IArchiver createArchive()
        {
            return new SusieArchiver();
        }
    }
}
