// Stand-in for the DockPanel Suite theme packages (not served): a theme that takes the factories of
// the suite's built-in default theme, which DockContent.Show refuses as such.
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
            Extender.DockPaneCaptionFactory = defaults.DockPaneCaptionFactory;
            Extender.DockPaneStripFactory = defaults.DockPaneStripFactory;
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
        }
    }
}
