// Stands in for a DockPanelSuite theme (DockPanelSuite 3.1.1 holds no public theme and the theme
// packages are not served here): the caption of a docked tool window.
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>
    /// Caption bar of a tool-window pane: the active window's text and a close button. A press on
    /// the bar elsewhere starts dragging the pane (base class).
    /// </summary>
    internal class PlainDockPaneCaption : DockPaneCaptionBase
    {
        private const int ButtonSize = 14;

        public PlainDockPaneCaption(DockPane pane) : base(pane)
        {
        }

        private Rectangle CloseButtonBounds
        {
            get { return new Rectangle(Width - ButtonSize - 4, (Height - ButtonSize) / 2, ButtonSize, ButtonSize); }
        }

        private bool CanClose
        {
            get
            {
                IDockContent content = DockPane.ActiveContent;
                return content != null && content.DockHandler.CloseButton && content.DockHandler.CloseButtonVisible;
            }
        }

        protected override int MeasureHeight()
        {
            return Math.Max(Font.Height, ButtonSize) + 6;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool active = DockPane.IsActivated;
            Color foreColor = active ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
            e.Graphics.FillRectangle(active ? SystemBrushes.ActiveCaption : SystemBrushes.ControlLight, ClientRectangle);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            var textBounds = new Rectangle(4, 0, Width - 8 - (CanClose ? ButtonSize + 4 : 0), Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, textBounds, foreColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            if (CanClose)
            {
                PlainDockPaneStrip.DrawCloseButton(e.Graphics, CloseButtonBounds, foreColor);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && CanClose && CloseButtonBounds.Contains(e.Location))
            {
                DockPane.CloseActiveContent();
                return;
            }
            base.OnMouseDown(e);
        }
    }
}
