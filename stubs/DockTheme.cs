// Stand-in for the DockPanel Suite theme packages (not served): a theme that takes the factories of
// the suite's built-in default theme, which DockContent.Show refuses as such, except the caption and
// the tab strip of a pane, which it draws itself: the active panel's caption with a close button,
// and one tab for each panel of a pane, in plain system colours.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Stubs
{
    public class DockTheme : ThemeBase
    {
        public DockTheme()
        {
            DockPanelExtender defaults;
            using (DockPanel panel = new DockPanel())
                defaults = panel.Theme.Extender;
            Extender.AutoHideStripFactory = defaults.AutoHideStripFactory;
            Extender.AutoHideWindowFactory = defaults.AutoHideWindowFactory;
            Extender.WindowSplitterControlFactory = defaults.WindowSplitterControlFactory;
            Extender.DockWindowFactory = defaults.DockWindowFactory;
            Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
            Extender.DockPaneCaptionFactory = new Factory();
            Extender.DockPaneStripFactory = new Factory();
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
        }

        private class Factory : DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new Caption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new Strip(pane);
            }
        }

        /// <summary>
        /// The caption: the active panel's caption text and, when that panel shows one, a close
        /// button that closes it as the suite does (hidden if it hides on close).
        /// </summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 6;
            }

            private bool CloseShown
            {
                get { return DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButtonVisible; }
            }

            private Rectangle CloseBounds
            {
                get { return new Rectangle(Width - Height, 0, Height, Height); }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(DockPane.IsActivated ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                Brush text = DockPane.IsActivated ? SystemBrushes.ActiveCaptionText : SystemBrushes.InactiveCaptionText;
                e.Graphics.DrawString(DockPane.CaptionText, Font, text, 3, 3);
                if (CloseShown)
                {
                    Rectangle x = CloseBounds;
                    x.Inflate(-Height / 4, -Height / 4);
                    using (Pen pen = new Pen(DockPane.ActiveContent.DockHandler.CloseButton ? ((SolidBrush)text).Color : SystemColors.GrayText, 2))
                    {
                        e.Graphics.DrawLine(pen, x.Left, x.Top, x.Right, x.Bottom);
                        e.Graphics.DrawLine(pen, x.Left, x.Bottom, x.Right, x.Top);
                    }
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (!(CloseShown && CloseBounds.Contains(e.Location)))
                    base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && CloseShown && CloseBounds.Contains(e.Location))
                    DockPane.CloseActiveContent();
                else
                    base.OnMouseUp(e);
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }
        }

        /// <summary>
        /// The tabs of a pane, one for each of its panels with its TabText; the suite activates the
        /// clicked one. A tool-window pane with one panel shows no tabs.
        /// </summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1 ? 0 : Font.Height + 8;
            }

            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            // Each tab is as wide as its text; tabs that would not fit share the strip's width.
            protected override Rectangle GetTabBounds(Tab tab)
            {
                int[] widths = new int[Tabs.Count];
                for (int i = 0; i < Tabs.Count; i++)
                    widths[i] = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + 12;
                bool shared = widths.Sum() > Width;
                int x = 0;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    int width = shared ? Width / Tabs.Count : widths[i];
                    if (Tabs[i] == tab)
                        return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    Rectangle bounds = GetTabBounds(Tabs[i]);
                    bool active = Tabs[i].Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }
        }
    }
}
