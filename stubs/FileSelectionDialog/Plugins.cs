// Stands in for Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyFileDialogPlugins (the plug-ins
// of the method selection dialog), written from the callers in AgilentMassSpectrometryOptimator:
// a panel describing the method under the cursor and a filter for data-analysis methods.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyFileDialogPlugins
{
    #region MethodInfoUC

    /// <summary>
    /// Panel of the method dialog that shows the name, date and contents of the method under the
    /// cursor.
    /// </summary>
    public class MethodInfoUC : UserControl
    {
        #region Fields

        private TextBox m_textBoxInfo;

        #endregion

        /// <summary>
        /// Creates the empty panel.
        /// </summary>
        public MethodInfoUC()
        {
            m_textBoxInfo = new TextBox { Name = "textBoxInfo", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            Controls.Add(m_textBoxInfo);
            Size = new Size(200, 280);
        }

        /// <summary>
        /// Describes the method (or folder) at the path.
        /// </summary>
        internal void ShowMethod(string path)
        {
            try
            {
                string text = "Name: " + Path.GetFileName(path) + Environment.NewLine;
                if (Directory.Exists(path))
                {
                    text += "Modified: " + Directory.GetLastWriteTime(path).ToString("g") + Environment.NewLine + "Contents:";
                    foreach (string entry in Directory.GetFileSystemEntries(path))
                    {
                        text += Environment.NewLine + "  " + Path.GetFileName(entry);
                    }
                }
                else if (File.Exists(path))
                {
                    FileInfo info = new FileInfo(path);
                    text += "Modified: " + info.LastWriteTime.ToString("g") + Environment.NewLine + "Size: " + info.Length + " bytes";
                }
                m_textBoxInfo.Text = text;
            }
            catch (Exception ex)
            {
                m_textBoxInfo.Text = ex.Message;
            }
        }
    }

    #endregion

    #region DAMethodFilter

    /// <summary>
    /// Filter of the method dialog that accepts only methods holding a data-analysis part (a DaMethod
    /// folder).
    /// </summary>
    public class DAMethodFilter
    {
        /// <summary>
        /// Folder of the data-analysis part inside a method.
        /// </summary>
        private const string DAMETHOD_FOLDER = "DaMethod";

        /// <summary>
        /// True when the method folder holds a DaMethod folder.
        /// </summary>
        internal bool IsDAMethod(string methodPath)
        {
            return Directory.Exists(Path.Combine(methodPath, DAMETHOD_FOLDER));
        }
    }

    #endregion
}
