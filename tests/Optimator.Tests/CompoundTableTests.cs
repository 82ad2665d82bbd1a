using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using Xunit.Abstractions;

namespace Optimator.Tests
{
    /// <summary>
    /// The compound table of the started form, driven by mouse clicks, typing and its context menu.
    /// </summary>
    public class CompoundTableTests
    {
        private readonly ITestOutputHelper m_out;

        public CompoundTableTests(ITestOutputHelper output)
        {
            m_out = output;
        }

        [Fact]
        public void Explore()
        {
            using (FormHarness h = new FormHarness())
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        FormHarness.AllControls(form).OfType<Infragistics.Win.UltraWinTabControl.UltraTabControl>().First().Tabs["CompoundTab"].Selected = true;
                        FormHarness.Pump();
                        UltraGrid grid = Grid(form, "ultraGrid");
                        UltraGrid methods = Grid(form, "ultraGridMultipleMethod");
                        m_out.WriteLine("rows " + grid.Rows.Count + " methods " + methods.Rows.Count + " visible " + methods.Rows.VisibleRowCount + " size " + grid.Size + " vis " + grid.Visible);
                        ContextClick(h, grid, new Point(grid.Width / 2, grid.Height - 20), "ADD_ROW");
                        m_out.WriteLine("rows " + grid.Rows.Count);
                        foreach (string a in h.Answered) m_out.WriteLine(a);
                    }
                    finally
                    {
                        form.Close();
                    }
                });
            }
        }

        #region User actions

        private static UltraGrid Grid(Form form, string name)
        {
            return FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == name);
        }

        private static Point Center(UltraGridCell cell)
        {
            Rectangle rect = cell.GetUIElement().Rect;
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        private static void Mouse(Control control, string handler, MouseButtons button, Point point)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, point.X, point.Y, 0) });
        }

        /// <summary>Right-clicks the grid at the point and chooses the context-menu item.</summary>
        private static void ContextClick(FormHarness h, UltraGrid grid, Point point, string itemName)
        {
            Mouse(grid, "OnMouseDown", MouseButtons.Right, point);
            Mouse(grid, "OnMouseUp", MouseButtons.Right, point);
            ContextMenuStrip menu = grid.ContextMenuStrip;
            Point screen = grid.PointToScreen(point);
            Message message = Message.Create(grid.Handle, 0x007B, grid.Handle, (IntPtr)((screen.Y << 16) | (screen.X & 0xFFFF)));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { message });
            FormHarness.Pump();
            Console.WriteLine("menu items " + menu.Items.Count + " src " + menu.SourceControl + " " + string.Join(",", menu.Items.Cast<ToolStripItem>().Select(i => i.Name + (i.Enabled ? "" : "(x)"))));
            ToolStripItem item = Find(menu.Items, itemName);
            Assert.True(item != null && item.Enabled, "no enabled context-menu item " + itemName);
            menu.Close();
            item.PerformClick();
            FormHarness.Pump();
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string itemName)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == itemName)
                {
                    return item;
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem found = null == dropDown ? null : Find(dropDown.DropDownItems, itemName);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion
    }
}
