/*
 * Each call builds new instances of both dockable forms and returns them in one list.
 */
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;

namespace MainDockPanel
{
    public class MainViewFactory
    {
        public static List<DockContent> Create()
        {
            // Callers receive the forms in this order.
            List<DockContent> dockPanels = new List<DockContent>()
            {
                new CalibrationDetailForm(),
                new ResultDisplayForm(),
            };

            return dockPanels;
        }
    }
}
