// Stands in for a DockPanelSuite theme (DockPanelSuite 3.1.1 holds no public theme and the theme
// packages are not served here): the tab strip of a pane.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>
    /// Tab strip of a pane: one tab per window, shrunk to fit. Document panes show it on top with a
    /// close button for the active window; tool-window panes show it below, and only when more than
    /// one window shares the pane. Activating, dragging and the middle-click close are the base
    /// class's.
    /// </summary>
    internal class PlainDockPaneStrip : DockPaneStripBase
    {
        private const int TextPadding = 6;
        private const int ButtonSize = 14;

        public PlainDockPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        private bool IsDocument
        {
            get { return Appearance == DockPane.AppearanceStyle.Document; }
        }

        private Rectangle CloseButtonBounds
        {
            get { return new Rectangle(Width - ButtonSize - 4, (Height - ButtonSize) / 2 + 1, ButtonSize, ButtonSize); }
        }

        protected override int MeasureHeight()
        {
            if (!IsDocument && Tabs.Count <= 1) return 0;
            return Font.Height + 8;
        }

        private Rectangle[] layoutTabs()
        {
            int count = Tabs.Count;
            var widths = new int[count];
            int total = 0;
            for (int i = 0; i < count; i++)
            {
                widths[i] = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + 2 * TextPadding;
                total += widths[i];
            }
            int available = Width - 4 - (IsDocument ? ButtonSize + 8 : 0);
            var bounds = new Rectangle[count];
            int x = 2;
            for (int i = 0; i < count; i++)
            {
                int width = (total > available && available > 0) ? widths[i] * available / total : widths[i];
                bounds[i] = IsDocument ? new Rectangle(x, 2, width, Height - 2) : new Rectangle(x, 0, width, Height - 2);
                x += width;
            }
            return bounds;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            int index = Tabs.IndexOf(tab);
            return index < 0 ? Rectangle.Empty : layoutTabs()[index];
        }

        protected override int HitTest(Point point)
        {
            Rectangle[] bounds = layoutTabs();
            for (int i = 0; i < bounds.Length; i++)
            {
                if (bounds[i].Contains(point)) return i;
            }
            return -1;
        }

        protected override void EnsureTabVisible(IDockContent content)
        {
            // Tabs are shrunk to fit, so every tab is always visible.
        }

        /// <summary>The dragged tab and the pane's content area, in screen coordinates.</summary>
        public override GraphicsPath GetOutline(int index)
        {
            var path = new GraphicsPath();
            Rectangle[] bounds = layoutTabs();
            if (index >= 0 && index < bounds.Length) path.AddRectangle(RectangleToScreen(bounds[index]));
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return path;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.FillRectangle(SystemBrushes.Control, ClientRectangle);
            Rectangle[] bounds = layoutTabs();
            for (int i = 0; i < bounds.Length; i++)
            {
                IDockContent content = Tabs[i].Content;
                bool active = content == DockPane.ActiveContent;
                Rectangle rect = bounds[i];
                if (active)
                {
                    Brush brush = (IsDocument && DockPane.IsActivated) ? SystemBrushes.Highlight : SystemBrushes.ControlLightLight;
                    g.FillRectangle(brush, rect);
                }
                g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                Color textColor = (active && IsDocument && DockPane.IsActivated) ? SystemColors.HighlightText : SystemColors.ControlText;
                Rectangle textBounds = Rectangle.Inflate(rect, -TextPadding / 2, 0);
                TextRenderer.DrawText(g, content.DockHandler.TabText, Font, textBounds, textColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
            if (IsDocument && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
            {
                DrawCloseButton(g, CloseButtonBounds, SystemColors.ControlText);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && IsDocument && DockPane.ActiveContent != null
                && DockPane.ActiveContent.DockHandler.CloseButton && CloseButtonBounds.Contains(e.Location))
            {
                DockPane.CloseActiveContent();
                return;
            }
            base.OnMouseDown(e);
        }

        /// <summary>A box with a cross, the close button of strips and captions.</summary>
        internal static void DrawCloseButton(Graphics g, Rectangle rect, Color color)
        {
            using (var pen = new Pen(color, 2))
            {
                g.DrawLine(pen, rect.Left + 3, rect.Top + 3, rect.Right - 4, rect.Bottom - 4);
                g.DrawLine(pen, rect.Right - 4, rect.Top + 3, rect.Left + 3, rect.Bottom - 4);
            }
        }
    }
}
