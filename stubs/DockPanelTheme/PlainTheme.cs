// Stands in for a DockPanelSuite theme (DockPanelSuite 3.1.1 holds no public theme and the theme
// packages are not served here): a plain theme of our own that gives DockPanel.Theme every
// factory it asks for.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    /// <summary>
    /// Plain theme: tab strips, captions with a close button, splitters and the drag indicators,
    /// all drawn with system colours. Auto-hide is not drawn (its strip has no height).
    /// </summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            var factories = new Factories();
            Extender.AutoHideStripFactory = factories;
            Extender.AutoHideWindowFactory = factories;
            Extender.WindowSplitterControlFactory = factories;
            Extender.DockWindowFactory = factories;
            Extender.DockPaneSplitterControlFactory = factories;
            Extender.DockPaneCaptionFactory = factories;
            Extender.DockPaneStripFactory = factories;
            Extender.DockIndicatorFactory = factories;
            Extender.DockOutlineFactory = factories;
            Extender.PaneIndicatorFactory = factories;
            Extender.PanelIndicatorFactory = factories;
        }

        private class Factories :
            DockPanelExtender.IAutoHideStripFactory,
            DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IWindowSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory,
            DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory,
            DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new PlainAutoHideStrip(panel);
            }

            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new DockPanel.AutoHideWindowControl(panel);
            }

            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                return new PlainWindowSplitter(host);
            }

            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
            {
                return new PlainDockWindow(dockPanel, dockState);
            }

            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
            {
                return new DockPane.SplitterControlBase(pane);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new PlainDockPaneCaption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new PlainDockPaneStrip(pane);
            }

            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
            {
                return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
            }

            public DockOutlineBase CreateDockOutline()
            {
                return new PlainDockOutline();
            }

            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            {
                return new PlainPaneIndicator();
            }

            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
            {
                return new PlainPanelIndicator(style);
            }
        }

        /// <summary>
        /// Auto-hide strip with no height: the program docks no auto-hide windows. The dock panel
        /// lays it over its whole area and relies on a window region to let the rest show through,
        /// which Mono does not honour for child windows, so it is kept at no size at all.
        /// </summary>
        private class PlainAutoHideStrip : AutoHideStripBase
        {
            public PlainAutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                base.SetBoundsCore(0, 0, 0, 0, specified);
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            protected override int MeasureHeight()
            {
                return 0;
            }
        }

        private class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
            {
            }
        }

        /// <summary>Splitter between a dock window and the document area.</summary>
        private class PlainWindowSplitter : SplitterBase
        {
            private ISplitterHost host;

            public PlainWindowSplitter(ISplitterHost host)
            {
                this.host = host;
            }

            protected override int SplitterSize
            {
                get { return host.DockPanel.Theme.Measures.SplitterSize; }
            }

            protected override void StartDrag()
            {
                host.DockPanel.BeginDrag(host, ((Control)host).RectangleToScreen(Bounds));
            }
        }
    }
}
