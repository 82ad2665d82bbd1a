// Stand-in for Agilent.MassSpectrometry.CommonControls.TallalorSplashScreen.SplashScreen (the
// maker's shared splash screen and About box). A small WinForms form shows the splash image or
// text with the program's name and version; the About box shows the same in a modal dialog.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.CommonControls.TallalorSplashScreen
{
    /// <summary>
    /// The splash screen interface.
    /// </summary>
    public interface ITallalorSplashScreen
    {
        Color FontColor { get; set; }
        string FontFamily { get; set; }
        float FontSize { get; set; }
        FontStyle FontStyle { get; set; }
        string SplashScreenImagePath { get; set; }
        string Version { get; set; }
        void Init(string splashFile);
        void Show();
        void Close();
        void ShowAboutBox();
    }

    /// <summary>
    /// Splash window and About box of a program.
    /// </summary>
    public class SplashScreen : ITallalorSplashScreen
    {
        #region Fields

        private Form m_splashForm = null;
        private string m_splashText = string.Empty;

        #endregion

        /// <summary>
        /// Uses the entry program's name and version until set otherwise.
        /// </summary>
        public SplashScreen()
        {
            FontColor = Color.Black;
            FontFamily = "Arial";
            FontSize = 10;
            FontStyle = FontStyle.Regular;
            SplashScreenImagePath = string.Empty;
            Version = string.Empty;
        }

        #region Properties

        /// <summary>
        /// Colour of the text.
        /// </summary>
        public Color FontColor { get; set; }

        /// <summary>
        /// Font family of the text.
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Font size of the text, in points.
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// Font style of the text.
        /// </summary>
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// Image shown behind the text; empty for none.
        /// </summary>
        public string SplashScreenImagePath { get; set; }

        /// <summary>
        /// Version shown; empty for the entry program's file version.
        /// </summary>
        public string Version { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads a splash file: an image, or text lines shown under the program name.
        /// </summary>
        public void Init(string splashFile)
        {
            try
            {
                using (Image image = Image.FromFile(splashFile))
                {
                    SplashScreenImagePath = splashFile;
                }
            }
            catch (Exception ex) when (ex is OutOfMemoryException || ex is ArgumentException)
            {
                // Not an image: the file's text is shown instead.
                m_splashText = File.ReadAllText(splashFile).Trim();
            }
        }

        /// <summary>
        /// Shows the splash window without blocking.
        /// </summary>
        public void Show()
        {
            if (m_splashForm == null || m_splashForm.IsDisposed)
            {
                m_splashForm = CreateForm(false);
            }
            m_splashForm.Show();
            m_splashForm.Refresh();
        }

        /// <summary>
        /// Closes the splash window.
        /// </summary>
        public void Close()
        {
            if (m_splashForm != null)
            {
                m_splashForm.Close();
                m_splashForm.Dispose();
                m_splashForm = null;
            }
        }

        /// <summary>
        /// Shows the About box until the user closes it.
        /// </summary>
        public void ShowAboutBox()
        {
            using (Form about = CreateForm(true))
            {
                about.ShowDialog();
            }
        }

        #endregion

        #region Private functions

        private Form CreateForm(bool aboutBox)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = aboutBox;
            form.Size = new Size(420, 260);
            form.Text = aboutBox ? "About " + GetProductName() : string.Empty;
            form.FormBorderStyle = aboutBox ? FormBorderStyle.FixedDialog : FormBorderStyle.None;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            if (!string.IsNullOrEmpty(SplashScreenImagePath) && File.Exists(SplashScreenImagePath))
            {
                form.BackgroundImage = Image.FromFile(SplashScreenImagePath);
                form.BackgroundImageLayout = ImageLayout.Stretch;
            }

            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.BackColor = Color.Transparent;
            label.ForeColor = FontColor;
            label.Font = new Font(FontFamily, FontSize, FontStyle);
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = GetProductName() + Environment.NewLine + "Version " + GetVersion() +
                (string.IsNullOrEmpty(m_splashText) ? string.Empty : Environment.NewLine + m_splashText);
            form.Controls.Add(label);

            if (aboutBox)
            {
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                form.Controls.Add(ok);
                form.AcceptButton = ok;
            }
            return form;
        }

        private static string GetProductName()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return entry == null ? string.Empty : entry.GetName().Name;
        }

        private string GetVersion()
        {
            if (!string.IsNullOrEmpty(Version))
            {
                return Version;
            }
            Assembly entry = Assembly.GetEntryAssembly();
            return entry == null ? string.Empty : FileVersionInfo.GetVersionInfo(entry.Location).FileVersion;
        }

        #endregion
    }
}
