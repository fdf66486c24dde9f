/*
 * Shows the icon of a file as a centered bitmap in a black picture box that fills the control, for
 * use wherever an IPreview is expected. LoadFile replaces the current bitmap and then, in
 * slide-show mode, raises NotifyNextSlideShow. Mouse-up on the picture box is passed on through
 * FileMouseMove. The IPreview enter and leave events map onto the control's own mouse events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ACCom;

namespace AssistCollector
{
    public class IconPanel : UserControl, IPreview
    {
        event EventHandler IPreview.MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }
        event EventHandler IPreview.MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }
        /// <summary>
        /// Field-backed so picIcon_MouseUp can raise it after a null check.
        /// </summary>
        private MouseEventHandler fileMouseMove;
        public event MouseEventHandler FileMouseMove
        {
            add { fileMouseMove = (MouseEventHandler)Delegate.Combine(fileMouseMove, value); }
            remove { fileMouseMove = (MouseEventHandler)Delegate.Remove(fileMouseMove, value); }
        }
        private EventHandler notifyNextSlideShow; // For Slide Show
        public event EventHandler NotifyNextSlideShow
        {
            add { notifyNextSlideShow = (EventHandler)Delegate.Combine(notifyNextSlideShow, value); }
            remove { notifyNextSlideShow = (EventHandler)Delegate.Remove(notifyNextSlideShow, value); }
        }
        public int StretchToFit { get; set; }
        public bool EnabledSlideShow { get; set; }
        public bool IsThumbPreview { get; set; }

        private IContainer components;
        private PictureBox picIcon;

        public IconPanel()
        {
            InitializeComponent();
            this.picIcon.MouseUp += new MouseEventHandler(picIcon_MouseUp);
        }
        /// <summary>
        /// The sender is picIcon, so event coordinates are relative to the picture box, not the
        /// panel.
        /// </summary>
        private void picIcon_MouseUp(object sender, MouseEventArgs e)
        {
            if (fileMouseMove != null) fileMouseMove(sender, e);
        }
        public void RemoveFile()
        {
            // The panel owns the loaded bitmap, so it is disposed before being dropped. Calling
            // this when nothing is loaded does nothing.
            if (picIcon.BackgroundImage != null)
            {
                picIcon.BackgroundImage.Dispose();
                picIcon.BackgroundImage = null;
            }
        }
        public void LoadFile(ACFile acFile1, ACFile acFile2)
        {
            // A null acFile1 leaves the panel blank, and the slide-show notice is still raised.
            RemoveFile();
            if (acFile1 != null)
                picIcon.BackgroundImage = (Bitmap)ACCom.ComFunc.GetIconBitmap(acFile1.FullPath, picIcon.Width, picIcon.Height, picIcon.BackColor);
            if (EnabledSlideShow && notifyNextSlideShow != null) notifyNextSlideShow(this, new EventArgs());
        }
        public Bitmap GetCurrentBitmap()
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            ((ISupportInitialize)this.picIcon).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.BackColor = Color.Black;
            this.picIcon.BackgroundImageLayout = ImageLayout.Center;
            this.picIcon.Dock = DockStyle.Fill;
            this.picIcon.Location = new Point(0, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(150, 150);
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            // 
            // IconPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.picIcon);
            this.Name = "IconPanel";
            ((ISupportInitialize)this.picIcon).EndInit();
            this.ResumeLayout(false);
        }
    }
}
